/*
 * Copies optional overrides from this component onto a weapon's effects component, its weapon
 * script and its local and remote animation components, changing a target field only when the
 * matching override is set. Audio clips can be given directly or taken from a sound object's
 * AudioSource, and ApplyOverrides resolves these first through checkAudioClips. PrepareForBundle
 * turns the crosshair and scope references into names and clears the references; ApplyOverrides
 * reads only those name fields. For animation crossfade values, -1 from the nested state
 * constructors means "not set", so only values above -1 are copied.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Allows a weapon bundle to override various aspects of the base weapon prefab.
/// </summary>
[AddComponentMenu("Valvafen/Server Objects/Weapons/Weapon Base Overrides")]
public partial class WeaponBaseOverrides : MonoBehaviour
{
    /// <summary>
	/// Fills in missing audio clips from the assigned sound objects.
	/// </summary>
	private void checkAudioClips()
    {
        // A clip assigned directly always wins, and the sound object is read only when the clip
        // field is still null. The same rule repeats for each of the six sounds below.
        if (FireSoundClip == null && FireSound != null)
        {
            FireSoundClip = FireSound.GetComponent<AudioSource>().clip;
        }

        if (OutOfAmmoFireSoundClip == null && OutOfAmmoFireSound != null)
        {
            OutOfAmmoFireSoundClip = OutOfAmmoFireSound.GetComponent<AudioSource>().clip;
        }

        if (PreReloadSoundClip == null && PreReloadSound != null)
        {
            PreReloadSoundClip = PreReloadSound.GetComponent<AudioSource>().clip;
        }

        if (ReloadSoundClip == null && ReloadSound != null)
        {
            ReloadSoundClip = ReloadSound.GetComponent<AudioSource>().clip;
        }

        if (PostReloadSoundClip == null && PostReloadSound != null)
        {
            PostReloadSoundClip = PostReloadSound.GetComponent<AudioSource>().clip;
        }

        if (MeleeHitSoundClip == null && MeleeHitSound != null)
        {
            MeleeHitSoundClip = MeleeHitSound.GetComponent<AudioSource>().clip;
        }
    }


    /// <summary>
	/// Applies the overrides.
	/// </summary>
	public void ApplyOverrides(WeaponFx fx)
    {
        // Resolving clips first lets a sound object count as an override. Each check below copies
        // only non-null values, so any field left unset keeps the value already on fx.
        checkAudioClips();   
        if (FireSoundClip != null)
        {
            fx.fireSoundClip = FireSoundClip;
        }

        if (OutOfAmmoFireSoundClip != null)
        {
            fx.outOfAmmoFireSoundClip = OutOfAmmoFireSoundClip;
        }


        if (PreReloadSoundClip != null)
        {
            fx.preReloadSoundClip = PreReloadSoundClip;
        }

        if (ReloadSoundClip != null)
        {
            fx.reloadSoundClip = ReloadSoundClip;
        }


        if (PostReloadSoundClip != null)
        {
            fx.postReloadSoundClip = PostReloadSoundClip;
        }

        if (MeleeHitSoundClip != null)
        {
            fx.meleeHitSoundClip = MeleeHitSoundClip;
        }

        if (TracerAsset != null)
        {
            fx.tracerAsset = TracerAsset;
        }

        if (LocalMuzzleFlashPrefab != null)
        {
            fx.localMuzzleFlashPrefab = LocalMuzzleFlashPrefab;
        }

        if (RemoteMuzzleFlashPrefab != null)
        {
            fx.remoteMuzzleFlashPrefab = RemoteMuzzleFlashPrefab;
        }

        // Scope and crosshair are applied by name through the WeaponScript on the same object as
        // fx. If there is no such script, or a name is null or empty, that override is skipped.
        WeaponScript ws = fx.gameObject.GetComponent<WeaponScript>();
        if (ws != null)
        {
            if (!string.IsNullOrEmpty(ScopeTextureName))
            {
                ws.UpdateScopeTexture(ScopeTextureName);
            }

            if (!string.IsNullOrEmpty(CrosshairPrefabName))
            {
                ws.UpdateCrosshairs(CrosshairPrefabName);
            }
        }

        // GetComponentInChildren searches fx's own object as well as its children.
        LocalWeaponAnimations localWeaponAnim = fx.gameObject.GetComponentInChildren<LocalWeaponAnimations>();

        if (localWeaponAnim != null && Animations != null && Animations.LocalPlayerAnimations != null)
        {
            // The weapon's category comes from the global game data, keyed by fx.WeaponId, and is
            // used to choose which local animation entry applies.
            Twitch.WeaponCategory weaponType = Twitch.GlobalGameData.Data.WeaponsByID[fx.WeaponId].Category;

            WeaponBaseOverrides.LocalAnimationWeaponType typeMatch = null;
            // The loop does not break, so when several entries share a category the last one wins.
            // For example, with entries [Rifle A, Pistol, Rifle B] and a rifle weapon, Rifle B is
            // used. With no match, or an empty list, nothing local changes.
            foreach (WeaponBaseOverrides.LocalAnimationWeaponType typesForWeaponSet in Animations.LocalPlayerAnimations)
            {
                if (weaponType == typesForWeaponSet.WeaponType)
                {
                    typeMatch = typesForWeaponSet;
                }
            }

            if (typeMatch != null)
            {
                if (typeMatch.LocalArmsAnimations != null)
                {
                    if (typeMatch.LocalArmsAnimations.adsState != null)
                    {
                        if (typeMatch.LocalArmsAnimations.adsState.clip != null)
                        {
                            localWeaponAnim.armsAnimations.adsState.clip = typeMatch.LocalArmsAnimations.adsState.clip;
                        }

                        // The crossfade default of -1 comes from LocalAnimationState's
                        // constructor. A value such as 0 or 0.25 is copied, while -1 or anything
                        // lower leaves the existing crossfade in place.
                        if (typeMatch.LocalArmsAnimations.adsState.crossfade > -1)
                        {
                            localWeaponAnim.armsAnimations.adsState.crossfade = typeMatch.LocalArmsAnimations.adsState.crossfade;
                        }
                    }

                    if (typeMatch.LocalArmsAnimations.adsFireState != null)
                    {
                        if (typeMatch.LocalArmsAnimations.adsFireState.clip != null)
                        {
                            localWeaponAnim.armsAnimations.adsFireState.clip = typeMatch.LocalArmsAnimations.adsFireState.clip;
                        }

                        if (typeMatch.LocalArmsAnimations.adsFireState.crossfade > -1)
                        {
                            localWeaponAnim.armsAnimations.adsFireState.crossfade = typeMatch.LocalArmsAnimations.adsFireState.crossfade;
                        }
                    }
                }

                // Weapon animations follow exactly the same rules as the arms block above, but
                // they write into weaponAnimations instead of armsAnimations.
                if (typeMatch.LocalWeaponAnimations != null)
                {
                    if (typeMatch.LocalWeaponAnimations.adsState != null)
                    {
                        if (typeMatch.LocalWeaponAnimations.adsState.clip != null)
                        {
                            localWeaponAnim.weaponAnimations.adsState.clip = typeMatch.LocalWeaponAnimations.adsState.clip;
                        }

                        if (typeMatch.LocalWeaponAnimations.adsState.crossfade > -1)
                        {
                            localWeaponAnim.weaponAnimations.adsState.crossfade = typeMatch.LocalWeaponAnimations.adsState.crossfade;
                        }
                    }

                    if (typeMatch.LocalWeaponAnimations.adsFireState != null)
                    {
                        if (typeMatch.LocalWeaponAnimations.adsFireState.clip != null)
                        {
                            localWeaponAnim.weaponAnimations.adsFireState.clip = typeMatch.LocalWeaponAnimations.adsFireState.clip;
                        }

                        if (typeMatch.LocalWeaponAnimations.adsFireState.crossfade > -1)
                        {
                            localWeaponAnim.weaponAnimations.adsFireState.crossfade = typeMatch.LocalWeaponAnimations.adsFireState.crossfade;
                        }
                    }
                }
            }
        }

        RemoteWeaponAnimations remoteWeaponAnim = fx.gameObject.GetComponentInChildren<RemoteWeaponAnimations>();
        // Remote overrides are not selected by weapon category, so the one remote set applies
        // whatever the weapon's category is.
        if (remoteWeaponAnim != null && Animations != null && Animations.RemotePlayerAnimations != null)
        {
            if (Animations.RemotePlayerAnimations.aimState != null)
            {
                if (Animations.RemotePlayerAnimations.aimState.upperClip != null)
                {
                    remoteWeaponAnim.aimState.upperClip = Animations.RemotePlayerAnimations.aimState.upperClip;
                }

                if (Animations.RemotePlayerAnimations.aimState.upperAdditiveClip != null)
                {
                    remoteWeaponAnim.aimState.upperAdditiveClip = Animations.RemotePlayerAnimations.aimState.upperAdditiveClip;
                }

                if (Animations.RemotePlayerAnimations.aimState.upperLookClip != null)
                {
                    remoteWeaponAnim.aimState.upperLookClip = Animations.RemotePlayerAnimations.aimState.upperLookClip;
                }

                // Here the -1 marker comes from RemoteWeaponAnimationState's constructor. Only a
                // crossFade above -1 replaces the remote component's value.
                if (Animations.RemotePlayerAnimations.aimState.crossFade > -1)
                {
                    remoteWeaponAnim.aimState.crossFade = Animations.RemotePlayerAnimations.aimState.crossFade;
                }
            }
        }
    }

    /// <summary>
    /// Call to prep the data for bundle creation.
    /// Basically it converts references to names of assets that are also in the bundle.
    /// </summary>
    public void PrepareForBundle()
    {
        // A name is copied only when a reference is present, but the reference is cleared either
        // way. So a name already stored is kept when no reference is assigned. After this call,
        // only the name fields carry the crosshair and scope, and those are what ApplyOverrides
        // reads.
        if (CrosshairPrefab != null)
        {
            CrosshairPrefabName = CrosshairPrefab.name;
        }
        CrosshairPrefab = null;

        if (ScopeTexture != null)
        {
            ScopeTextureName = ScopeTexture.name;
        }
        ScopeTexture = null;
    }

    /// <summary>
    /// Animations for the local player's weapon and arms to play.
    /// </summary>
    [System.Serializable]
    public partial class LocalAnimationSet
    {
    }

    /// <summary>
    /// A set of animations for a remote player's weapon.
    /// </summary>
    [System.Serializable]
    public partial class RemoteAnimationSet
    {
    }

    /// <summary>
    /// All different animation set ups that can be applied to a weapon.
    /// </summary>
    [System.Serializable]
    public partial class AnimationSet
    {
        /// <summary>
        /// Starting with an empty list gives the category search in ApplyOverrides nothing to match
        /// until entries are added, which leaves local animations untouched.
        /// </summary>
        public AnimationSet()
        {
            LocalPlayerAnimations = new List<LocalAnimationWeaponType>();
        }
    }

    /// <summary>
    /// The animations to apply to a weapon set for a particular weapon type
    /// </summary>
    [System.Serializable]
    public partial class LocalAnimationWeaponType
    {
    }


    /// <summary>
    /// Allows only certain aspects of an animation state be overriden.
    /// </summary>
    [System.Serializable]
    public partial class LocalAnimationState
    {
        /// <summary>
        /// -1 marks crossfade as not overridden, because ApplyOverrides copies only values greater
        /// than -1.
        /// </summary>
        public LocalAnimationState()
        {
            crossfade = -1;
        }
    }



    [System.Serializable]
    public partial class RemoteWeaponAnimationState
    {
        /// <summary>
        /// crossFade uses the same -1 "not set" marker as the local state, checked the same way in
        /// ApplyOverrides.
        /// </summary>
        public RemoteWeaponAnimationState()
        {
            crossFade = -1;
        }
    }
}
