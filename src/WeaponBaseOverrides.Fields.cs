using UnityEngine;
using System;
using System.Collections.Generic;

public partial class WeaponBaseOverrides
{
	public partial class LocalAnimationSet
	{
		/// <summary>
		/// The local states are plain classes holding a clip plus a crossfade time.
		/// </summary>
		public LocalAnimationState adsState;
		public LocalAnimationState adsFireState;
	}

	public partial class RemoteAnimationSet
	{
		public RemoteWeaponAnimationState aimState;
	}

	public partial class AnimationSet
	{
		/// <summary>
		/// One entry per WeaponType, so a single set can carry arm and weapon animations for
		/// several categories.
		/// </summary>
		public List<LocalAnimationWeaponType> LocalPlayerAnimations;
		public RemoteAnimationSet RemotePlayerAnimations;
	}

	public partial class LocalAnimationWeaponType
	{
		public Twitch.WeaponCategory WeaponType;
		public LocalAnimationSet LocalArmsAnimations;
		public LocalAnimationSet LocalWeaponAnimations;
	}

	public partial class LocalAnimationState
	{
		public AnimationClip clip;
		/// <summary>
		/// Spelled crossfade here and crossFade in the remote state; each is serialized by its own
		/// name, so renaming either loses saved values.
		/// </summary>
		public float crossfade;
	}

	public partial class RemoteWeaponAnimationState
	{
		public AnimationClip upperClip;
		public AnimationClip upperAdditiveClip;
		public AnimationClip upperLookClip;
		public float crossFade;
	}

	/// <summary>
	/// The sounds come both as GameObject references and as AudioClip references; each is a
	/// separate serialized field.
	/// </summary>
	public AnimationSet Animations;
	public GameObject FireSound;
	public GameObject OutOfAmmoFireSound;
	public GameObject PreReloadSound;
	public GameObject ReloadSound;
	public GameObject PostReloadSound;
	public GameObject MeleeHitSound;
	public TracerAnimation TracerAsset;
	public GameObject CrosshairPrefab;
	public Texture ScopeTexture;
	/// <summary>
	/// Names are kept as strings next to the direct CrosshairPrefab and ScopeTexture references.
	/// </summary>
	public string CrosshairPrefabName;
	public AudioClip FireSoundClip;
	public GameObject LocalMuzzleFlashPrefab;
	public AudioClip MeleeHitSoundClip;
	public AudioClip OutOfAmmoFireSoundClip;
	public AudioClip PostReloadSoundClip;
	public AudioClip PreReloadSoundClip;
	public AudioClip ReloadSoundClip;
	public GameObject RemoteMuzzleFlashPrefab;
	public string ScopeTextureName;
}
