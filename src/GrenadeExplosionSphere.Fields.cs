using UnityEngine;

public partial class GrenadeExplosionSphere
{
	/// <summary>
	/// Static, so one Container is shared by every instance. It is null until assigned.
	/// </summary>
	public static GameObject Container;
	public float FadeOutSpheresAt;
	public float FadeOutSpheresDuration;
	public GameObject GrenadeExplosionMark;
	public GameObject GrenadeExplosionOptimalSphere;
	public GameObject GrenadeExplosionMaxSphere;
}
