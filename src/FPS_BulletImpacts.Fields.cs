using UnityEngine;

public partial class FPS_BulletImpacts
{
	/// <summary>
	/// The min and max sound distances are separate floats, and nothing here ensures min is below
	/// max.
	/// </summary>
	public float flMaxHitImpactSoundDist;
	public float flMinHitImpactSoundDist;
	/// <summary>
	/// Each surface has an impact system, and most also have a decal system. Foliage, Mud and Water
	/// have no decal field, so there is no decal to use for them.
	/// </summary>
	public ParticleSystem m_psBrickBulletImpact;
	public ParticleSystem m_psBrickDecal;
	public ParticleSystem m_psConcreteBulletImpact;
	public ParticleSystem m_psConcreteDecal;
	public ParticleSystem m_psDirtBulletImpact;
	public ParticleSystem m_psDirtDecal;
	public ParticleSystem m_psFleshBulletImpact;
	public ParticleSystem m_psFleshDecal;
	public ParticleSystem m_psFoliageBulletImpact;
	public ParticleSystem m_psGlassBulletImpact;
	public ParticleSystem m_psGlassDecal;
	public ParticleSystem m_psMetalBulletImpact;
	public ParticleSystem m_psMetalDecal;
	public ParticleSystem m_psMudBulletImpact;
	public ParticleSystem m_psPaperBulletImpact;
	public ParticleSystem m_psPaperDecal;
	public ParticleSystem m_psPlasterBulletImpact;
	public ParticleSystem m_psPlasterDecal;
	public ParticleSystem m_psPlasticBulletImpact;
	public ParticleSystem m_psPlasticDecal;
	public ParticleSystem m_psSandBulletImpact;
	public ParticleSystem m_psSandDecal;
	public ParticleSystem m_psStoneBulletImpact;
	public ParticleSystem m_psStoneDecal;
	public ParticleSystem m_psWaterBulletImpact;
	public ParticleSystem m_psWoodBulletImpact;
	public ParticleSystem m_psWoodDecal;
	/// <summary>
	/// The audio arrays cover the same surfaces, Foliage, Mud and Water included. An empty array
	/// leaves no clip to choose from.
	/// </summary>
	public AudioClip[] m_acBrickBulletImpact;
	public AudioClip[] m_acConcreteBulletImpact;
	public AudioClip[] m_acDirtBulletImpact;
	public AudioClip[] m_acFleshBulletImpact;
	public AudioClip[] m_acFoliageBulletImpact;
	public AudioClip[] m_acGlassBulletImpact;
	public AudioClip[] m_acMetalBulletImpact;
	public AudioClip[] m_acMudBulletImpact;
	public AudioClip[] m_acPaperBulletImpact;
	public AudioClip[] m_acPlasterBulletImpact;
	public AudioClip[] m_acPlasticBulletImpact;
	public AudioClip[] m_acSandBulletImpact;
	public AudioClip[] m_acStoneBulletImpact;
	public AudioClip[] m_acWaterBulletImpact;
	public AudioClip[] m_acWoodBulletImpact;
}
