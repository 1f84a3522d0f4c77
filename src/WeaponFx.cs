/*
 * Drives a weapon's client-side visuals and hit handling: shot rays, bullet decals, tracers,
 * muzzle flashes, melee effects, material overlays and FX bones. Awake builds the raycast masks
 * and a default Settings from the weapon id. An Init overload then binds renderers, the lazy
 * loader and, in the two-argument form, the player's settings and mods. DrawRaysAndFx is the
 * per-shot entry point: it raycasts or sphere-scans, applies hits and plays effects. MeshBuilt
 * runs after the mesh is rebuilt and re-finds renderers and FX bones, reapplies the current
 * material effect and forces the visibility state to be re-applied. Muzzle flash instances sit in
 * a static pool keyed by prefab, shared by every WeaponFx.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Weapons/Weapon FX")]
public partial class WeaponFx : MonoBehaviour
{
	/// <summary>
	/// Sets up the layer masks and the fallback Settings and collects the FX bones.
	/// </summary>
	private void Awake()
	{
		// layerMask is built from six layers and then inverted, so shot rays hit every layer
		// except Weapon, Hud, Ignore Raycast, TransparentFX and the two Apex level layers.
		this.layerMask = 1 << LayerMask.NameToLayer("Weapon");
		this.layerMask |= 1 << LayerMask.NameToLayer("Hud");
		this.layerMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");
		this.layerMask |= 1 << LayerMask.NameToLayer("TransparentFX");
		this.layerMask |= 1 << LayerMask.NameToLayer("Apex_Level_Objects");
		this.layerMask |= 1 << LayerMask.NameToLayer("Apex_Ground");
		this.layerMask = ~this.layerMask;
		// Only Default and Apex_Agent take part in the damage raycast in DrawRaysAndFx.
		this.defaultRaycastMask = 1 << LayerMask.NameToLayer("Default");
		this.defaultRaycastMask |= 1 << LayerMask.NameToLayer("Apex_Agent");
		this.ignoreRaycastMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
		// Also inverted, so decalMask covers every layer except the five listed.
		this.decalMask = 1 << LayerMask.NameToLayer("dynamic objects");
		this.decalMask |= 1 << LayerMask.NameToLayer("Ragdoll");
		this.decalMask |= 1 << LayerMask.NameToLayer("Skybox");
		this.decalMask |= 1 << LayerMask.NameToLayer("Apex_Level_Objects");
		this.decalMask |= 1 << LayerMask.NameToLayer("Apex_Ground");
		this.decalMask = ~this.decalMask;
		WeaponScript weaponScript = base.GetComponent<WeaponScript>();
		this.WeaponId = weaponScript.Id;
		// The lambda reads WeaponId each time it runs, not once now. The augment callback is empty
		// and the condition check always returns false. Init(PlayerWeaponData,
		// AugmentedWeaponSettings) replaces this object.
		this.Settings = new AugmentedWeaponSettings(() => GlobalGameData.Data.GetWeaponByID(this.WeaponId), delegate(AugmentCache cache)
		{
		}, (GameStateCondition condition) => false);
		// Settings is set by now, but the bone search only runs when CurrentPlayerWeaponData is
		// also non-null. Otherwise this just empties DisabledFxBones.
		this.FindFxBones();
	}

	/// <summary>
	/// Lighter setup for a weapon with no player data: the lazy loader gets null instead of a mod
	/// list and audio clips are not resolved.
	/// </summary>
	public void Init()
	{
		this.WeaponMR = base.gameObject.GetComponentInChildren<MeshRenderer>(true);
		this.lazyLoader = base.GetComponent<WeaponLazyLoader>();
		// Melee weapons skip the lazy loader in both Init overloads.
		if (this.Settings.BaseDefinition.Slot != WeaponSlots.MeleeWeapon)
		{
			this.lazyLoader.Init(null);
		}
	}

	public void Init(PlayerWeaponData playerWeaponData, AugmentedWeaponSettings settings)
	{
		this.Settings = settings;
		this.CurrentPlayerWeaponData = playerWeaponData;
		this.WeaponMR = base.gameObject.GetComponentInChildren<MeshRenderer>(true);
		if (GameSession.Instance != null)
		{
			this.tracerContainer = GameSession.Instance.BulletTracerContainer;
		}
		this.lazyLoader = base.GetComponent<WeaponLazyLoader>();
		if (this.Settings.BaseDefinition.Slot != WeaponSlots.MeleeWeapon)
		{
			// Passes the values of the player's Mods dictionary, copied into a list, to the lazy
			// loader.
			this.lazyLoader.Init(playerWeaponData.Mods.Values.ToList<string>());
		}
		this.checkAudioClips();
	}

	/// <summary>
	/// Fills each cached AudioClip from the AudioSource on its matching sound GameObject. A clip
	/// that is already assigned is left alone, so clips set in the inspector win over the
	/// GameObjects.
	/// </summary>
	private void checkAudioClips()
	{
		if (this.fireSoundClip == null && this.fireSound != null)
		{
			this.fireSoundClip = this.fireSound.GetComponent<AudioSource>().clip;
		}
		if (this.outOfAmmoFireSoundClip == null && this.outOfAmmoFireSound != null)
		{
			this.outOfAmmoFireSoundClip = this.outOfAmmoFireSound.GetComponent<AudioSource>().clip;
		}
		if (this.preReloadSoundClip == null && this.preReloadSound != null)
		{
			this.preReloadSoundClip = this.preReloadSound.GetComponent<AudioSource>().clip;
		}
		if (this.reloadSoundClip == null && this.ReloadSound != null)
		{
			this.reloadSoundClip = this.ReloadSound.GetComponent<AudioSource>().clip;
		}
		if (this.postReloadSoundClip == null && this.postReloadSound != null)
		{
			this.postReloadSoundClip = this.postReloadSound.GetComponent<AudioSource>().clip;
		}
		if (this.meleeHitSoundClip == null && this.meleeHitSound != null)
		{
			this.meleeHitSoundClip = this.meleeHitSound.GetComponent<AudioSource>().clip;
		}
	}

	public ZALDATEC.ILivingEntity Entity { get; set; }

	public bool IsLoading
	{
		get
		{
			// Fetched here on demand because IsLoading can be read before either Init has run, for
			// example from ApplyMaterialEffect.
			if (this.lazyLoader == null)
			{
				this.lazyLoader = base.GetComponent<WeaponLazyLoader>();
			}
			return this.lazyLoader.IsLoading;
		}
	}

	public bool IsVisible
	{
		get
		{
			return this.isVisible;
		}
		set
		{
			// The early return means setting the same value does nothing. MeshBuilt flips the
			// backing field first so that this setter always runs after a rebuild.
			if (this.isVisible == value)
			{
				return;
			}
			this.isVisible = value;
			if (this.WeaponSMR != null)
			{
				this.WeaponSMR.enabled = this.isVisible;
			}
			if (this.WeaponMR != null)
			{
				this.WeaponMR.enabled = this.isVisible;
			}
			// Toggles every direct child, including FX bones and attachments, so the next step
			// must re-hide the bones that are still locked.
			foreach (object obj in base.transform)
			{
				NGUITools.SetActive((Component)obj, this.isVisible);
			}
			if (this.isVisible)
			{
				foreach (GameObject obj2 in this.DisabledFxBones)
				{
					NGUITools.SetActive(obj2, false);
				}
				// Runs the animation equip that UpdateAnimations put off while the weapon was
				// hidden.
				if (this.pendingAnimationUpdate)
				{
					this.UpdateAnimations();
				}
			}
		}
	}

	public void UpdateGameData()
	{
		this.UpdateAnimations();
	}

	/// <summary>
	/// Destroys the merged materials that ApplyMaterialEffect created and hides this weapon's
	/// pooled muzzle flashes. The flashes stay in the static pool for reuse.
	/// </summary>
	public void OnDestroy()
	{
		this.modifiedMaterials.Clear();
		this.ClearMuzzleFlashes();
		foreach (Material material in this.MaterialsToDestroy)
		{
			UnityEngine.Object.Destroy(material);
		}
		this.WeaponSMR = null;
		this.WeaponMR = null;
	}

	/// <summary>
	/// Handles one shot with one or more end points, such as pellets. hitPlayer decides whether
	/// flesh impact FX on a living player are shown and which melee effects play. flags[i], when
	/// present, sets the fire flags for end point i, and melee reads only flags[0].
	/// </summary>
	public void DrawRaysAndFx(Twitch.Math.Vector3[] endPoints, bool playMuzzleFlash, bool isLocalPlayer, bool lowAmmo, bool hitPlayer, WeaponFireFlags[] flags)
	{
		// The local player's shots start at the main camera so they match the crosshair. Remote
		// players' shots start at the barrel.
		Vector3 vector = isLocalPlayer ? Camera.main.transform.position : this.BarrelPosition.position;
		RaycastHit raycastHit;
		ShotType shotType = this.Settings.ShotType.GetValue();
		switch (shotType)
		{
		case ShotType.FromEyeToImpact:
		{
			for (int i = 0; i < endPoints.Length; i++)
			{
				// Reset on each pass because the damage loop below moves vector forward past the
				// surface it hit.
				vector = (isLocalPlayer ? Camera.main.transform.position : this.BarrelPosition.position);
				bool flag2 = false;
				Vector3 vector2 = endPoints[i].ToUnityVector();
				Vector3 normalized = (vector2 - vector).normalized;
				// First ray, over the unlimited visual mask, used only for decals and impact FX.
				// Damage is applied by the rays below.
				if (Physics.Raycast(vector, normalized, out raycastHit, float.PositiveInfinity, this.layerMask))
				{
					IShootableObject[] componentsOfInterface = raycastHit.collider.gameObject.GetComponentsOfInterface<IShootableObject>();
					foreach (IShootableObject shootableObject in componentsOfInterface)
					{
						if (shootableObject.CanReceiveDecals())
						{
							this.CreateBulletDecal(-raycastHit.normal, raycastHit.point, raycastHit.transform.gameObject);
						}
					}
					TwitchColliderData component = raycastHit.collider.GetComponent<TwitchColliderData>();
					RagdollBodyPart component2 = raycastHit.collider.GetComponent<RagdollBodyPart>();
					// Impact FX show by default. They are hidden only when the ray hits a living
					// player's ragdoll part or capsule and the caller did not confirm a player
					// hit.
					bool flag3 = true;
					ColliderMaterialTypes materialType = ColliderMaterialTypes.Generic;
					if (component != null)
					{
						materialType = component.MaterialType;
					}
					else if (component2 != null || raycastHit.collider is CapsuleCollider)
					{
						Player componentInParents = raycastHit.collider.gameObject.GetComponentInParents<Player>();
						if (componentInParents != null && !componentInParents.IsDead)
						{
							materialType = ColliderMaterialTypes.Flesh;
							if (!hitPlayer)
							{
								flag3 = false;
							}
						}
					}
					if (flag3)
					{
						HitFXSystem.GetSingleton().Play(raycastHit.point, raycastHit.normal, materialType, isLocalPlayer);
					}
				}
				// The tracer always starts at the barrel, even when the ray starts at the camera,
				// and it ends at the requested end point, not at the raycast hit.
				this.CreateBulletTracer(this.BarrelPosition.position, vector2);
				WeaponFireFlags weaponFireFlags = WeaponFireFlags.None;
				if (flags != null && i < flags.Length)
				{
					weaponFireFlags = flags[i];
				}
				float num = 0f;
				// Checks the Ignore Raycast layer on its own, out to just past the end point
				// (distance plus 0.1). Objects there get a zero-strength hit but still count as
				// hit, which stops the miss being recorded.
				if (Physics.Raycast(vector, normalized, out raycastHit, (vector - vector2).magnitude + 0.1f, this.ignoreRaycastMask))
				{
					IShootableObject[] componentsOfInterface = raycastHit.collider.gameObject.GetComponentsOfInterface<IShootableObject>();
					foreach (IShootableObject shootableObject2 in componentsOfInterface)
					{
						if (shootableObject2.CanBeHitByBullet())
						{
							flag2 = true;
							shootableObject2.HitByBullet(raycastHit.point, 0, weaponFireFlags, this.Entity, this.WeaponId);
						}
					}
				}
				// With the bound num2 < 1 the loop body runs at most once. It damages the first
				// Default/Apex_Agent object and then moves the origin 0.1 past it. num adds up the
				// distance travelled, so a later pass would get full-range damage falloff.
				int num2 = 0;
				while (num2 < 1 && Physics.Raycast(vector, normalized, out raycastHit, (vector - vector2).magnitude + 0.1f, this.defaultRaycastMask))
				{
					IShootableObject[] componentsOfInterface = raycastHit.collider.gameObject.GetComponentsOfInterface<IShootableObject>();
					foreach (IShootableObject shootableObject3 in componentsOfInterface)
					{
						if (shootableObject3.CanBeHitByBullet())
						{
							// Damage comes from the total distance to this hit. For example, a
							// first hit at 12 units with num still 0 gives
							// CalculateRaycastDamage(12, ...). PlayerGauntlets and RemoteSpeed are
							// read from this end point's flags.
							int num3 = (int)WeaponCalculator.CalculateRaycastDamage(this.Settings, raycastHit.distance + num, (weaponFireFlags & WeaponFireFlags.PlayerGauntlets) > WeaponFireFlags.None, (weaponFireFlags & WeaponFireFlags.RemoteSpeed) > WeaponFireFlags.None);
							shootableObject3.HitByBullet(raycastHit.point, num3, weaponFireFlags, this.Entity, this.WeaponId);
							flag2 = true;
						}
					}
					vector = raycastHit.point + 0.1f * normalized;
					num += raycastHit.distance;
					// Stops when the moved origin is within 0.1 of the end point or when something
					// has already taken the bullet.
					if ((vector - vector2).magnitude <= 0.1f || flag2)
					{
						break;
					}
					num2++;
				}
				// Records a shot that hit nothing, but only when a gun range is active.
				if (!flag2 && GunRangeManager.Instance != null)
				{
					GunRangeManager.Instance.RecordShot(GunRangeManager.GunRangeShotFiredHit.Nothing, 0, null);
				}
				// The push ray starts at the barrel but uses the aim direction from the camera or
				// barrel, so it can hit a different body than the damage ray did.
				if (Physics.Raycast(this.BarrelPosition.position, normalized, out raycastHit, float.PositiveInfinity, this.layerMask) && raycastHit.rigidbody != null && raycastHit.rigidbody.gameObject.active)
				{
					raycastHit.rigidbody.AddForce(this.Settings.RagdollForceMultiplier.GetValue() * normalized, ForceMode.Impulse);
				}
			}
			break;
		}
		case ShotType.ClosestEnemyInMeleeRange:
		{
			// Melee aims only at the first end point. Any others are ignored.
			Vector3 normalized = (endPoints[0].ToUnityVector() - vector).normalized;
			float num4 = 10000f;
			IShootableObject shootableObject4 = null;
			float value = this.Settings.MeleeRange.GetValue();
			// The sphere is centred half the melee range ahead, with a radius of twice the range.
			// For example, a range of 2 gives a centre 1 unit ahead and a radius of 4, so it also
			// finds targets behind the attacker. The distance checks below filter those out.
			Collider[] array = Physics.OverlapSphere(vector + normalized * (value * 0.5f), value * 2f);
			foreach (Collider collider in array)
			{
				IShootableObject instance = collider.gameObject.GetComponentOfInterface<IShootableObject>();
				if (instance != null && instance.CanBeHitByMelee())
				{
					Vector3 vector3 = collider.transform.position;
					Player component3 = collider.gameObject.GetComponent<Player>();
					// For a living hostile player, distance is measured to the centre of the
					// capsule collider instead of the transform pivot.
					if (component3 != null && !component3.IsDead && component3.IsHostile)
					{
						CapsuleCollider capsuleCollider = component3.GetComponent<Collider>() as CapsuleCollider;
						vector3 = capsuleCollider.transform.TransformPoint(capsuleCollider.center);
					}
					Vector3 vector4 = vector3 - vector;
					float magnitude = vector4.magnitude;
					vector4.Normalize();
					// num4 starts at 10000 and shrinks to the best distance found, so the closest
					// valid target wins. On equal distances the later collider wins, because the
					// test is <=.
					if (magnitude <= num4)
					{
						// Inside AlwaysHitRange a target is taken with no angle or line-of-sight
						// check.
						if (magnitude <= this.Settings.AlwaysHitRange.GetValue())
						{
							num4 = magnitude;
							shootableObject4 = instance;
						}
						else if (magnitude <= value)
						{
							float num5 = Vector3.Angle(vector4, normalized);
							if (num5 < this.Settings.MaxMeleeAngle.GetValue())
							{
								RaycastHit raycastHit2;
								// Line-of-sight check: a blocking hit on a different shootable
								// object, or on a collider without one, rejects this candidate. If
								// the ray hits nothing, the target is accepted.
								if (Physics.Raycast(vector, vector4, out raycastHit2, magnitude))
								{
									IShootableObject componentOfInterface = raycastHit2.collider.gameObject.GetComponentOfInterface<IShootableObject>();
									if (componentOfInterface == null || componentOfInterface != instance)
									{
										continue;
									}
								}
								num4 = magnitude;
								shootableObject4 = instance;
							}
						}
					}
				}
			}
			if (shootableObject4 != null)
			{
				WeaponFireFlags weaponFireFlags2 = WeaponFireFlags.None;
				if (flags != null && flags.Length > 0)
				{
					weaponFireFlags2 = flags[0];
				}
				// Melee damage depends only on settings and three flag bits, not on distance.
				// HitByMelee gets a null entity, unlike the bullet path, which passes Entity.
				int hitStrength = (int)WeaponCalculator.CalculateMeleeDamage(this.Settings, (weaponFireFlags2 & WeaponFireFlags.PlayerGauntlets) > WeaponFireFlags.None, (weaponFireFlags2 & WeaponFireFlags.RemoteSpeed) > WeaponFireFlags.None, (weaponFireFlags2 & WeaponFireFlags.AugmentedDamageRange) > WeaponFireFlags.None);
				shootableObject4.HitByMelee(hitStrength, weaponFireFlags2, null, this.WeaponId);
			}
			break;
		}
		}
		if (shotType == ShotType.ClosestEnemyInMeleeRange)
		{
			this.CreateMeleeEffects(hitPlayer);
		}
		else
		{
			// Passing null as the last argument plays the gun sound at the weapon's current
			// position, while the low-ammo sound below also receives the weapon transform.
			SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(this.fireSoundClip, WorldAudioManager.AudioSourceType.Guns, base.transform.position, null);
		}
		if (lowAmmo)
		{
			SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(this.outOfAmmoFireSoundClip, WorldAudioManager.AudioSourceType.Guns, base.transform.position, base.transform);
		}
		if (playMuzzleFlash)
		{
			this.CreateMuzzleFlash(isLocalPlayer);
		}
	}

	/// <summary>
	/// Places a pooled bullet-hole decal and returns whether one was created. It always returns
	/// false when no GunRangeManager exists or it has no bullet-hole material.
	/// </summary>
	public bool CreateBulletDecal(Vector3 normal, Vector3 position, GameObject target)
	{
		if (GunRangeManager.Instance == null || GunRangeManager.Instance.BulletHoleMaterial == null)
		{
			return false;
		}
		float angle = UnityEngine.Random.Range(0f, 360f);
		// Points the decal's forward axis along the given normal and adds a random spin of 0 to
		// 360 degrees around it. DrawRaysAndFx passes the negated surface normal.
		Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, normal) * Quaternion.AngleAxis(angle, Vector3.forward);
		FastDecalPool.PoolDecal poolDecal = FastDecalPool.CreateBulletHole(position, rotation, 1f, target, GunRangeManager.Instance.BulletHoleMaterial);
		return !(poolDecal == null);
	}

	public void CreateBulletTracer(Vector3 fromPos, Vector3 toPos)
	{
		// Weapons without a tracer asset draw no tracer.
		if (this.tracerAsset == null)
		{
			return;
		}
		TracerAnimation tracerFromPool = TracerAnimation.GetTracerFromPool(this.tracerAsset, fromPos, Quaternion.identity);
		// Without a session container the pooled tracer keeps whatever parent the pool gave it.
		if (this.tracerContainer != null)
		{
			tracerFromPool.transform.SetParent(this.tracerContainer.transform);
		}
		tracerFromPool.Initialize(fromPos, toPos);
	}

	/// <summary>
	/// Returns an active muzzle flash for the prefab. The first request for a prefab creates its
	/// pool with one inactive instance. Null entries (destroyed objects) are pruned while searching
	/// backwards for an inactive one. When all are busy, a new instance is added to the pool and
	/// returned without changing its active state.
	/// </summary>
	private GameObject GetMuzzleFlash(GameObject prefab)
	{
		List<GameObject> list = null;
		if (!WeaponFx.muzzleFlashPools.TryGetValue(prefab, out list))
		{
			list = new List<GameObject>();
			while (list.Count < 1)
			{
				list.Add(UnityEngine.Object.Instantiate<GameObject>(prefab));
				DestroyTimer component = list[list.Count - 1].GetComponent<DestroyTimer>();
				if (component != null)
				{
					// Marks pooled instances so that RetireMuzzleFlash still uses the timer's
					// duration even if the DestroyTimer gets disabled.
					component.manuallyDisabledButStillUsable = true;
				}
				list[list.Count - 1].SetActive(false);
			}
			WeaponFx.muzzleFlashPools[prefab] = list;
		}
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i] == null)
			{
				list.RemoveAt(i);
			}
			else if (!list[i].activeInHierarchy)
			{
				list[i].SetActive(true);
				return list[i];
			}
		}
		list.Add(UnityEngine.Object.Instantiate<GameObject>(prefab));
		DestroyTimer component2 = list[list.Count - 1].GetComponent<DestroyTimer>();
		if (component2 != null)
		{
			component2.manuallyDisabledButStillUsable = true;
		}
		return list[list.Count - 1];
	}

	/// <summary>
	/// Nothing happens when the prefab for this viewpoint is not assigned.
	/// </summary>
	public void CreateMuzzleFlash(bool isLocalPlayer)
	{
		GameObject gameObject = isLocalPlayer ? this.localMuzzleFlashPrefab : this.remoteMuzzleFlashPrefab;
		if (gameObject == null)
		{
			return;
		}
		GameObject muzzleFlash = this.GetMuzzleFlash(gameObject);
		muzzleFlash.transform.parent = base.transform.parent;
		muzzleFlash.transform.position = this.BarrelPosition.position;
		muzzleFlash.transform.rotation = base.transform.rotation;
		float d;
		// Aiming down sights uses ADSMuzzleFlashScale, but only for the local player.
		if (isLocalPlayer && LocalPlayer.Instance.IsZooming)
		{
			d = this.Settings.ADSMuzzleFlashScale.GetValue();
		}
		else
		{
			d = this.Settings.MuzzleFlashScale.GetValue();
		}
		muzzleFlash.transform.localScale = Vector3.one * d;
		// At quality level 0 the flash's light is turned off.
		if (QualitySettings.GetQualityLevel() < 1)
		{
			Light componentInChildren = muzzleFlash.GetComponentInChildren<Light>(true);
			if (componentInChildren != null)
			{
				componentInChildren.enabled = false;
			}
		}
		// The flash is not destroyed: the coroutine deactivates it later so GetMuzzleFlash can
		// reuse it.
		base.StartCoroutine(this.RetireMuzzleFlash(muzzleFlash, 2f));
	}

	/// <summary>
	/// Deactivates every pooled flash for both of this weapon's prefabs. Because the pools are
	/// static and keyed by prefab, this also hides flashes that other weapons using the same prefab
	/// have spawned.
	/// </summary>
	private void ClearMuzzleFlashes()
	{
		List<GameObject> list = null;
		if (this.localMuzzleFlashPrefab != null && WeaponFx.muzzleFlashPools.TryGetValue(this.localMuzzleFlashPrefab, out list))
		{
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i] == null)
				{
					list.RemoveAt(i);
				}
				else
				{
					list[i].SetActive(false);
				}
			}
		}
		if (this.remoteMuzzleFlashPrefab != null && WeaponFx.muzzleFlashPools.TryGetValue(this.remoteMuzzleFlashPrefab, out list))
		{
			for (int j = list.Count - 1; j >= 0; j--)
			{
				if (list[j] == null)
				{
					list.RemoveAt(j);
				}
				else
				{
					list[j].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Waits for the DestroyTimer duration when the instance has a usable timer, otherwise for the
	/// time given, and then deactivates the instance unless it was destroyed in the meantime.
	/// </summary>
	private IEnumerator RetireMuzzleFlash(GameObject target, float time)
	{
		DestroyTimer destroyTimer = target.GetComponent<DestroyTimer>();
		if (destroyTimer != null && (destroyTimer.enabled || destroyTimer.manuallyDisabledButStillUsable))
		{
			time = destroyTimer.duration;
		}
		yield return new WaitForSeconds(time);
		if (target != null)
		{
			target.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// hitPlayer picks both the sound (hit sound or fire sound) and the effect prefab (hit or
	/// swing). The sound still plays when the prefab is missing.
	/// </summary>
	public void CreateMeleeEffects(bool hitPlayer)
	{
		AudioClip audioClip = hitPlayer ? this.meleeHitSoundClip : this.fireSoundClip;
		SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(audioClip, WorldAudioManager.AudioSourceType.Melee, base.transform.position, base.transform);
		GameObject gameObject = hitPlayer ? this.MeleeHitEffectPrefab : this.MeleeSwingEffectPrefab;
		if (gameObject == null)
		{
			return;
		}
		GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject);
		gameObject2.transform.parent = base.transform.parent;
		gameObject2.transform.position = this.BarrelPosition.position;
		gameObject2.transform.rotation = base.transform.rotation;
		if (QualitySettings.GetQualityLevel() < 1)
		{
			Light componentInChildren = gameObject2.GetComponentInChildren<Light>(true);
			if (componentInChildren != null)
			{
				componentInChildren.enabled = false;
			}
		}
		// Melee effects are not pooled: each one is instantiated and destroyed after 2 seconds.
		UnityEngine.Object.Destroy(gameObject2, 2f);
	}

	/// <summary>
	/// Stores the effect first so MeshBuilt can re-apply it once loading is done.
	/// </summary>
	public void ApplyMaterialEffect(Material effect)
	{
		this.currentEffect = effect;
		if (this.IsLoading)
		{
			// While the weapon is loading, every renderer gets the effect in every material slot.
			// With no effect, the global loading material is used.
			if (effect == null)
			{
				effect = GlobalResources.GetGlobalResources().Materials.LoadingHiFiEffect;
			}
			foreach (Renderer renderer in base.GetComponentsInChildren<Renderer>(true))
			{
				Material[] array = new Material[renderer.sharedMaterials.Length];
				for (int j = 0; j < array.Length; j++)
				{
					array[j] = effect;
				}
				renderer.sharedMaterials = array;
			}
			return;
		}
		if (this.WeaponSMR == null)
		{
			return;
		}
		// Copies the skinned mesh's materials once, on the first non-loading call. Later effects
		// are derived from this copy.
		if (this.defaultMaterials == null)
		{
			this.defaultMaterials = (Material[])this.WeaponSMR.sharedMaterials.Clone();
		}
		if (effect == null)
		{
			this.WeaponSMR.sharedMaterials = this.defaultMaterials;
			// Runs after the defaults are assigned: default materials whose shader name ends in
			// "/Weapon" get the global weapon shader in place.
			for (int k = 0; k < this.defaultMaterials.Length; k++)
			{
				if (this.defaultMaterials[k] != null && this.defaultMaterials[k].shader.name.EndsWith("/Weapon"))
				{
					this.defaultMaterials[k].shader = GlobalResources.GetGlobalResources().Materials.WeaponShader.shader;
				}
			}
		}
		else
		{
			Material[] array2;
			// Each effect's material array is built once and cached until MeshBuilt clears the
			// cache.
			if (this.modifiedMaterials.ContainsKey(effect))
			{
				array2 = this.modifiedMaterials[effect];
			}
			else
			{
				array2 = (Material[])this.defaultMaterials.Clone();
				for (int l = 0; l < this.defaultMaterials.Length; l++)
				{
					// Empty slots take the effect material as is. Slots with another shader keep
					// their default material.
					if (this.defaultMaterials[l] == null)
					{
						array2[l] = effect;
					}
					else if (this.defaultMaterials[l].shader.name == "ValvaFen/Weapon" || this.defaultMaterials[l].shader.name == "ValvaFen/Weapon/Weapon")
					{
						// Weapon-shader slots get a merged material named after the base name,
						// WeaponId and slot index. It is tracked so that OnDestroy frees it.
						array2[l] = MaterialUtilities.MergeMaterial(effect, this.defaultMaterials[l]);
						Material material = array2[l];
						string name = material.name;
						material.name = string.Concat(new object[]
						{
							name,
							" ",
							this.WeaponId,
							" ",
							l
						});
						this.MaterialsToDestroy.Add(array2[l]);
					}
				}
				this.modifiedMaterials[effect] = array2;
			}
			this.WeaponSMR.sharedMaterials = array2;
		}
		WeaponScript weaponScript = base.GetComponent<WeaponScript>();
		if (weaponScript != null)
		{
			weaponScript.UpdateTriggerMaterials();
		}
	}

	/// <summary>
	/// Called after the weapon mesh is rebuilt. It prefers a skinned renderer and falls back to a
	/// plain MeshRenderer only when none is found.
	/// </summary>
	public void MeshBuilt()
	{
		this.WeaponMR = null;
		this.WeaponSMR = base.GetComponentInChildren<SkinnedMeshRenderer>(true);
		if (this.WeaponSMR == null)
		{
			this.WeaponMR = base.GetComponentInChildren<MeshRenderer>(true);
		}
		this.FindFxBones();
		// The cached effect arrays belong to the old renderer's materials, so they are dropped
		// before the effect is applied again.
		this.modifiedMaterials.Clear();
		this.ApplyMaterialEffect(this.currentEffect);
		// Flips the backing field so that the property setter sees a change. For example, with
		// isVisible true, the field becomes false, and the setter is then given true, so it runs
		// and re-enables renderers, children and the FX bone hiding.
		this.isVisible = !this.isVisible;
		this.IsVisible = !this.isVisible;
		this.UpdateAnimations();
		if (this.OnMeshRebuilt != null)
		{
			this.OnMeshRebuilt(base.gameObject);
		}
	}

	/// <summary>
	/// Found once and cached: tries "atmt_barrelend", then "barrel" (each search passing 5 to
	/// FindChildRecursive), and falls back to the weapon's own transform.
	/// </summary>
	public Transform BarrelPosition
	{
		get
		{
			if (this._barrelPosition == null)
			{
				this._barrelPosition = base.transform.FindChildRecursive("atmt_barrelend", 5);
				if (this._barrelPosition == null)
				{
					this._barrelPosition = base.transform.FindChildRecursive("barrel", 5);
				}
				if (this._barrelPosition == null)
				{
					this._barrelPosition = base.transform;
				}
			}
			return this._barrelPosition;
		}
	}

	/// <summary>
	/// Rebuilds DisabledFxBones: every descendant whose name starts with "fx" is collected, then
	/// those enabled by an unlocked node are removed. The remaining bones are hidden whenever the
	/// weapon is shown.
	/// </summary>
	private void FindFxBones()
	{
		this.DisabledFxBones.Clear();
		if (this.Settings != null && this.CurrentPlayerWeaponData != null)
		{
			this.FindFxBonesRecursively(base.transform);
			WeaponDefinition baseDefinition = this.Settings.BaseDefinition;
			for (int i = this.DisabledFxBones.Count - 1; i >= 0; i--)
			{
				GameObject gameObject = this.DisabledFxBones[i];
				bool flag = false;
				foreach (short num in this.CurrentPlayerWeaponData.UnlockedNodes)
				{
					WeaponNodeDefinition weaponNodeDefinition = baseDefinition.Nodes[num];
					if (weaponNodeDefinition != null)
					{
						// Case-insensitive substring test on the node's EnabledFxBones text. For
						// example, text "fx_glow_tip" enables bones named "fx_glow" and
						// "FX_GLOW_TIP".
						if (!string.IsNullOrEmpty(weaponNodeDefinition.EnabledFxBones) && weaponNodeDefinition.EnabledFxBones.ToLower().Contains(gameObject.name.ToLower()))
						{
							flag = true;
						}
					}
					else
					{
						// A missing node only logs an error. The other unlocked nodes are still
						// checked.
						Debug.LogError("WeaponNodeDefinition is null! Weapon: " + base.name + " NodeId: " + num);
					}
				}
				if (flag)
				{
					this.DisabledFxBones.RemoveAt(i);
				}
			}
		}
	}

	private void FindFxBonesRecursively(Transform trans)
	{
		foreach (object obj in trans)
		{
			Transform transform = (Transform)obj;
			// Case-insensitive prefix match. The search still goes into matching bones, so FX
			// bones nested under FX bones are found too.
			if (transform.name.ToLower().StartsWith("fx"))
			{
				this.DisabledFxBones.Add(transform.gameObject);
			}
			this.FindFxBonesRecursively(transform);
		}
	}

	/// <summary>
	/// Equips the weapon on the local or remote player animation found among the parents. While the
	/// weapon is hidden, the update is deferred until IsVisible becomes true.
	/// </summary>
	private void UpdateAnimations()
	{
		if (this.isVisible)
		{
			this.pendingAnimationUpdate = false;
			LocalPlayerAnimation componentInParents = base.gameObject.GetComponentInParents<LocalPlayerAnimation>();
			if (componentInParents != null)
			{
				WeaponScript componentInChildren = base.gameObject.GetComponentInChildren<WeaponScript>(true);
				componentInParents.EquipWeapon(componentInChildren);
			}
			RemotePlayerAnimation componentInParents2 = base.gameObject.GetComponentInParents<RemotePlayerAnimation>();
			if (componentInParents2 != null)
			{
				RemoteWeaponAnimations componentInChildren2 = base.gameObject.GetComponentInChildren<RemoteWeaponAnimations>(true);
				componentInParents2.EquipWeapon(componentInChildren2);
			}
		}
		else
		{
			this.pendingAnimationUpdate = true;
		}
	}

	/// <summary>
	/// Maps a mod category to the name of the child it attaches to. Categories not listed return an
	/// empty string.
	/// </summary>
	public static string GetWeaponModAttachPointName(WeaponModCategory modification)
	{
		switch (modification)
		{
		case WeaponModCategory.Barrel:
			return "rail";
		case WeaponModCategory.Grip:
			return "stock";
		case WeaponModCategory.Magazine:
			return "barrel";
		case WeaponModCategory.Clip:
			return "clip";
		default:
			return string.Empty;
		}
	}

	public Transform _barrelPosition;

	/// <summary>
	/// Starts as all layers. Awake replaces it with the inverted mask.
	/// </summary>
	public LayerMask layerMask = -1;

	public Vector3 lastShotDirection;

	public int decalMask;

	public int defaultRaycastMask;

	public int ignoreRaycastMask;

	/// <summary>
	/// Static, so pools outlive single weapons and are shared by every WeaponFx that uses the same
	/// prefab.
	/// </summary>
	public static Dictionary<GameObject, List<GameObject>> muzzleFlashPools = new Dictionary<GameObject, List<GameObject>>();

	public GameObject preReloadSound;

	public GameObject ReloadSound;

	public GameObject postReloadSound;

	public AudioClip fireSoundClip;

	public AudioClip outOfAmmoFireSoundClip;

	public AudioClip preReloadSoundClip;

	public AudioClip reloadSoundClip;

	public AudioClip postReloadSoundClip;

	public GameObject localMuzzleFlashPrefab;

	public GameObject remoteMuzzleFlashPrefab;

	public SkinnedMeshRenderer WeaponSMR;

	public MeshRenderer WeaponMR;

	private WeaponLazyLoader lazyLoader;

	public PlayerWeaponData CurrentPlayerWeaponData;

	public AudioClip meleeHitSoundClip;

	public GameObject meleeHitSound;

	public GameObject MeleeSwingEffectPrefab;

	public GameObject MeleeHitEffectPrefab;

	public TracerAnimation tracerAsset;

	private GameObject tracerContainer;

	public string WeaponId;

	private bool isVisible = true;

	private bool pendingAnimationUpdate;

	private Material[] defaultMaterials;

	public AugmentedWeaponSettings Settings;

	public GameObject fireSound;

	public GameObject outOfAmmoFireSound;

	/// <summary>
	/// Descendant FX bones that stay hidden because no unlocked node enables them. IsVisible
	/// re-hides them every time the weapon is shown.
	/// </summary>
	public List<GameObject> DisabledFxBones = new List<GameObject>();
}
