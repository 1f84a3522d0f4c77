using UnityEngine;

public partial class GrenadeExplosionSphere
{
	public static GameObject Container;
	public float FadeOutSpheresAt;
	public float FadeOutSpheresDuration;
}
