using UnityEngine;

public partial class FPS_BulletImpacts
{
	public float flMaxHitImpactSoundDist;
	public float flMinHitImpactSoundDist;
}
