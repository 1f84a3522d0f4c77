using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DummyRemotePlayer
{
	public bool AutoRespawns;
	public bool TakesBulletHits;
	public bool TakesExplosionHits;
	public bool TakesMeleeHits;
	public bool RequiresADS;
	public bool Pwnable;
	public bool IsRagdoll;
	/// <summary>
	/// SpecificDamageAmount is a plain int with no range enforced here.
	/// </summary>
	public int SpecificDamageAmount;
	public Twitch.LocStrings NameplatePrefix;
	public string NameplateName;
	public AnimationClip AnimationToPlay;
	public Animation anim;
	public SkinnedMeshRenderer skinnedRenderer;
	public Transform HeadTransform;
	public Transform PelvisTransform;
	/// <summary>
	/// colliders, dissolvingMaterials and silhouetteMaterials are independent arrays, and nothing
	/// ties their lengths together.
	/// </summary>
	public Collider[] colliders;
	public Material[] dissolvingMaterials;
	public Material[] silhouetteMaterials;
	public float silhoutteScale;
}
