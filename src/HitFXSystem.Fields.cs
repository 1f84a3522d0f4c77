using System;
using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class HitFXSystem
{
	public static HitFXSystem singleton;
	/// <summary>
	/// Const, so the value is compiled into every use site.
	/// </summary>
	public const int MAX_PARTICLES_IN_QUEUE = 10;
	public MaterialHitEffectData[] MaterialHitEffects;
	/// <summary>
	/// Keys are unique, so each material type maps to at most one effect.
	/// </summary>
	private Dictionary<ColliderMaterialTypes, MaterialHitEffectData> colliderMaterialEffectsMap = new Dictionary<ColliderMaterialTypes, MaterialHitEffectData>();
	/// <summary>
	/// FIFO: effects leave in the order they were queued.
	/// </summary>
	private Queue<QueuedEffectEmission> queue = new Queue<QueuedEffectEmission>();

	public partial class ParticleSystemBurstData
	{
		public ParticleSystem ParticleSystem;
		public int NumParticlesToEmit;
	}

	public partial class MaterialHitEffectData
	{
		public ColliderMaterialTypes MaterialType;
		public AudioClip HitAudio;
		public ParticleSystemBurstData[] ParticleSystems;
	}

	public partial class QueuedEffectEmission
	{
		public MaterialHitEffectData Effect;
		public Vector3 Position;
		public Vector3 Direction;
		public bool IsLocalPlayer;
	}
}
