/*
 * Runs the weapon an AI bot carries. It tracks magazine and reserve ammo, recoil, and a modifiable
 * settings object, picks randomized shot directions, raycasts hits, applies damage and effects,
 * and reports each shot to AI game sessions. Awake builds empty mod and node collections and the
 * raycast layer masks. Init or CloneDataFromWeaponScript then fills in the weapon definition, and
 * Init also creates Settings, the reticle and the starting ammo. Fire, CanFire, Reload and the
 * ammo members read Settings and the reticle, so Init must run first. Fire computes the ray end
 * points and hands them to AiOnPlayer_DrawRaysAndFx or WeaponFx.DrawRaysAndFx, while Update decays
 * the recoil that Fire adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALDATEC;
using Photon;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using Random = UnityEngine.Random;


public partial class BotWeaponScript : MonoBehaviour
{
    /// <summary>
    /// Samples a random recoil offset around a curve-driven average. For example, with range.x 2, a
    /// path value of 0.5 and multiplier 1, the x average is 1; with width 1 and a bounds value of
    /// 1, the half spread is 0.5, so x lands in [0.5, 1.5].
    /// </summary>
    public Vector2 CalculateRecoilOffset(float multiplier)
    {
        // The Rect only bundles four setting values: x and y are average magnitudes, and width and
        // height are full spread sizes, not screen coordinates.
        Rect range = new Rect(Settings.RecoilMagnitudeX.GetValue(),
            Settings.RecoilMagnitudeY.GetValue(),
            Settings.RecoilMagnitudeWidth.GetValue(),
            Settings.RecoilMagnitudeHeight.GetValue());

        // Update keeps currentRecoil at or above zero, so this ratio is the time at which all four
        // curves are evaluated. A fresh weapon evaluates them at 0.
        float normalizedRecoilPercent = currentRecoil / MAX_RECOIL;

        float recoilXAverage = range.x * RecoilPathX.Evaluate(normalizedRecoilPercent) * multiplier;
        float recoilYAverage = range.y * RecoilPathY.Evaluate(normalizedRecoilPercent) * multiplier;
        float halfRecoilXSpread = range.width * RecoilBoundsWidth.Evaluate(normalizedRecoilPercent) / 2f * multiplier;
        float halfRecoilYSpread = range.height * RecoilBoundsHeight.Evaluate(normalizedRecoilPercent) / 2f * multiplier;

        // A negative curve value or multiplier would make the spread negative, and taking the
        // absolute value keeps each range's lower bound at or below its upper bound.
        halfRecoilXSpread = Mathf.Abs(halfRecoilXSpread);
        halfRecoilYSpread = Mathf.Abs(halfRecoilYSpread);

        Vector2 newRecoil = new Vector2();
        newRecoil.x = UnityEngine.Random.Range(recoilXAverage - halfRecoilXSpread, recoilXAverage + halfRecoilXSpread);
        // Only the vertical component has its sign flipped after sampling.
        newRecoil.y = UnityEngine.Random.Range(recoilYAverage - halfRecoilYSpread, recoilYAverage + halfRecoilYSpread) * -1;

        return newRecoil;
    }

    public WeaponFx WeaponFx { get; private set; }
    public BotWeaponReticle Reticle { get; private set; }


    /// <summary>
    /// When no definition has been loaded, falls back to the GameObject name with the instantiation
    /// suffix stripped.
    /// </summary>
    public string Name
    {
        get { return (BaseDefinition) == null ? name.Replace("(Clone)", string.Empty) : BaseDefinition.Name; }
    }

    /// <summary> the amount of ammo currently in the magazine </summary>
    public int MagAmmo { get; private set; }

    /// <summary> the amount of ammo remaining that is not already loaded into a mag </summary>
    public int AmmoRemaining { get; private set; }

    /// <summary> the static important stuff </summary>
    public WeaponDefinition BaseDefinition { get; private set; }

    /// <summary> modifiable copy of this weapons settings </summary>
    public AugmentedWeaponSettings Settings { get; private set; }

    /// <summary>
    /// Awake starts this empty and Init rebuilds it from player data. Each value is used by
    /// GatherAugments as a key into BaseDefinition.Mods.
    /// </summary>
    public Dictionary<WeaponModCategory, string> AttachedMods { get; private set; }

    /// <summary>
    /// Each entry is used by GatherAugments as an index into BaseDefinition.Nodes.
    /// </summary>
    public List<short> UnlockedNodes { get; private set; }


    /// <summary>
    /// Copies presentation and recoil data from a player WeaponScript. It then calls
    /// UpdateGameData, which re-resolves BaseDefinition by the copied Id and replaces the copied
    /// definition when game data has it. Settings, ammo and the reticle are not set here.
    /// </summary>
    public void CloneDataFromWeaponScript(WeaponScript weaponScript)
    {
        BaseDefinition = weaponScript.BaseDefinition;
        Id = weaponScript.Id;


        ArmsAnimationTag = weaponScript.ArmsAnimationTag;



        CrosshairPrefab = weaponScript.CrosshairPrefab;

        AssignedSlot = weaponScript.AssignedSlot;

        RecoilPathX = weaponScript.RecoilPathX;
        RecoilPathY = weaponScript.RecoilPathY;
        RecoilBoundsWidth = weaponScript.RecoilBoundsWidth;
        RecoilBoundsHeight = weaponScript.RecoilBoundsHeight;

        UpdateGameData();
    }

    /// <summary>
    /// Creates empty collections so augment gathering has something to iterate before Init, then
    /// builds the layer masks used by the raycasts in AiOnPlayer_DrawRaysAndFx.
    /// </summary>
    private void Awake()
    {
        AttachedMods = new Dictionary<WeaponModCategory, string>();
        UnlockedNodes = new List<short>();

        WeaponFx = gameObject.GetComponent<WeaponFx>();

        // The listed layers are ORed together and then inverted, so raycasts with layerMask hit
        // every layer except those.
        layerMask = 1 << LayerMask.NameToLayer("Weapon");
        layerMask |= 1 << LayerMask.NameToLayer("Hud");
        layerMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");
        layerMask |= 1 << LayerMask.NameToLayer("TransparentFX");
        layerMask |= 1 << LayerMask.NameToLayer("Apex_Level_Objects");
        layerMask |= 1 << LayerMask.NameToLayer("Apex_Ground");
        layerMask = ~layerMask;

        // These bits are not inverted: this mask selects only Default and Apex_Agent.
        defaultRaycastMask = 1 << LayerMask.NameToLayer("Default");
        defaultRaycastMask |= 1 << LayerMask.NameToLayer("Apex_Agent");

        // Used by the second raycast per ray to find shootable objects that sit on the Ignore
        // Raycast layer, which layerMask excludes.
        ignoreRaycastMask = 1 << LayerMask.NameToLayer("Ignore Raycast");

        // Like layerMask, this mask is inverted and so excludes the listed layers.
        decalMask = 1 << LayerMask.NameToLayer("dynamic objects");
        decalMask |= 1 << LayerMask.NameToLayer("Ragdoll");
        decalMask |= 1 << LayerMask.NameToLayer("Skybox");
        decalMask |= 1 << LayerMask.NameToLayer("Apex_Level_Objects");
        decalMask |= 1 << LayerMask.NameToLayer("Apex_Ground");
        decalMask = ~decalMask;

        // Without a session, the component disables itself so Update stops running, and
        // gameSession is left unassigned.
        if (GameSession.Instance == null)
        {
            enabled = false;
            return;
        }

        gameSession = GameSession.Instance;
    }

    /// <summary>
    /// Decays recoil linearly over time. For example, a decay of 10 per second at a deltaTime of
    /// 0.02 removes 0.2 per frame, and the clamp stops the value at 0.
    /// </summary>
    private void Update()
    {
        if (currentRecoil > 0)
        {
            currentRecoil -= Settings.RecoilDecayPerSecond.GetValue() * Time.deltaTime;
            currentRecoil = Mathf.Max(currentRecoil, 0);
        }
    }

    /// <summary>
    /// Wires the weapon to its bot, copies the hit and target masks, builds mods, nodes and
    /// Settings from player data, then adds the hidden reticle, initializes effects and fills the
    /// ammo.
    /// </summary>
    public void Init(PlayerWeaponData playerWeaponData, LocalBotPlayer botPlayer)
    {
        _botPlayer = botPlayer;
        _aiBot = _botPlayer.GetComponent<AiBot>();

        Id = playerWeaponData.WeaponID;
        weaponHitMask = (int)botPlayer.weaponHitMask;
        weaponTargetMask = (int)botPlayer.weaponTargetMask;

        // Collections and Settings are only rebuilt when game data knows this Id. Otherwise
        // Settings stays as it was, and InitializeAmmo logs an error if it is null.
        if (GlobalGameData.Data != null && GlobalGameData.Data.WeaponsByID.ContainsKey(Id))
        {

            AttachedMods = new Dictionary<WeaponModCategory, string>();
            foreach (KeyValuePair<WeaponModCategory, string> kvp in playerWeaponData.Mods)
            {
                AttachedMods.Add(kvp.Key, kvp.Value);
            }
            UnlockedNodes = new List<short>();
            foreach (short node in playerWeaponData.UnlockedNodes)
            {
                UnlockedNodes.Add(node);
            }


            // BaseDefinition is read through a lambda, so the settings see whatever definition is
            // current when they evaluate. CollectWeaponAugments supplies the stat modifiers, and
            // the cache is reset so the new augments take effect.
            Settings = new AugmentedWeaponSettings(() => { return BaseDefinition; }, CollectWeaponAugments,
               LocalPlayer.Instance.EvaluateGameStateCondition);
            Settings.ResetAugmentCache();
        }
        else
        {
            Debug.LogWarning("Cannot find WeaponData for the weap ID: " + Id);
        }

        // The reticle is added at runtime for spread and bloom values only, and stays invisible
        // for bots.
        Reticle = gameObject.AddComponent<BotWeaponReticle>();
        Reticle.InitializeCrosshair(this);
        Reticle.IsVisible = false;

        WeaponFx.Init(playerWeaponData, Settings);

        InitializeAmmo();

        WeaponFx.Entity = _aiBot;
    }

    /// <summary>
    /// Adds the augments of every unlocked node, then those of every attached mod, keyed by stat
    /// hash. Node ids and mod names are looked up in BaseDefinition, so that definition must be
    /// loaded first.
    /// </summary>
    public void GatherAugments(AugmentCache augments)
    {
        foreach (var nodeId in UnlockedNodes)
        {
            WeaponNodeDefinition node = BaseDefinition.Nodes[nodeId];
            foreach (var augment in node.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }

        foreach (var mod in AttachedMods)
        {
            WeaponModDefinition modDef = BaseDefinition.Mods[mod.Value];
            foreach (var augment in modDef.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }

    }

    /// <summary>
    /// Builds the full augment set for Settings: weapon nodes and mods, then loadout skills, then
    /// active buffs. Skills come from ProfileManager.Profile and buffs from LocalPlayer.Instance,
    /// not from _botPlayer.
    /// </summary>
    private void CollectWeaponAugments(AugmentCache augments)
    {
        GatherAugments(augments);

        //augments from loadout skills
        foreach (short skillID in ProfileManager.Profile.Skills.Loadout.Slots)
        {
            // A skill id of 0 marks an empty loadout slot and is skipped before the lookup.
            if (skillID == 0)
            {
                continue;
            }

            SkillDefinition loadout = GlobalGameData.Data.GetSkill(skillID);

            foreach (Augment augment in loadout.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }

        //augments from active buffs
        foreach (KeyValuePair<short, PlayerBuff> buff in LocalPlayer.Instance.Buffs.ActiveBuffs)
        {
            BuffDefinition def = GlobalGameData.Data.GetBuff(buff.Key);
            foreach (Augment aug in def.Augments)
            {
                augments.Add(aug.StatHash, aug);
            }
        }
    }

    public void UpdateScopeTexture(string scopeTextureName)
    {

    }

    public void UpdateCrosshairs(string crosshairPrefabName)
    {
    }

    /// <summary>
    /// Resolves BaseDefinition from global game data by Id. When the data or the Id is missing, it
    /// only warns and keeps the previous definition.
    /// </summary>
    public void UpdateGameData()
    {
        if (GlobalGameData.Data != null && GlobalGameData.Data.WeaponsByID.ContainsKey(Id))
        {
            BaseDefinition = GlobalGameData.Data.GetWeaponByID(Id);
        }
        else
        {
            Debug.LogWarning("Cannot find WeaponData for the weap ID: " + Id);
        }
    }

    /// <summary>
    /// Reloading needs reserve ammo and a magazine below capacity. For example, with 30 per mag, a
    /// mag of 30 gives false and a mag of 29 with a reserve of 5 gives true.
    /// </summary>
    public bool CanReload()
    {
        if (AmmoRemaining > 0 && MagAmmo < Settings.RoundsPerMagazine.GetValue())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For hitscan weapons, each end point goes through a sequence of raycasts. A visual cast makes
    /// decals and impact effects, then a tracer is drawn. An Ignore Raycast cast delivers
    /// zero-damage hits, a target-mask cast applies distance-based damage, and a final cast pushes
    /// ragdolls. For melee weapons, the nearest valid target is found and hit. Sound and muzzle
    /// flash follow either branch.
    /// </summary>
    public void AiOnPlayer_DrawRaysAndFx(Vector3 origin, Twitch.Math.Vector3[] endPoints, bool playMuzzleFlash, bool isLocalPlayer, bool lowAmmo, bool hitPlayer, WeaponFireFlags[] flags)
    {
        RaycastHit hit;

        ShotType shotType = Settings.ShotType.GetValue();
        if (shotType == ShotType.Hitscan)
        {
            Vector3 shotOrigin = origin;
            for (int i = 0; i < endPoints.Length; i++)
            {
                // The damage step below moves origin forward, so it is reset to the shot origin
                // for every ray.
                origin = shotOrigin;
                bool didHit = false;
                Vector3 endPoint = endPoints[i].ToUnityVector();

                Vector3 direction = (endPoint - origin).normalized;
                // Uses the inverted layerMask with unlimited length, purely for decals, impact
                // effects and trimming the tracer.
                if (Physics.Raycast(origin, direction, out hit, float.PositiveInfinity, layerMask))
                {
                    IShootableObject[] components = hit.collider.gameObject.GetComponentsOfInterface<IShootableObject>();

                    foreach (IShootableObject component in components)
                    {
                        if (component.CanReceiveDecals())
                        {
                            WeaponFx.CreateBulletDecal(-hit.normal, hit.point, hit.transform.gameObject);
                            // Moving the end point to the surface makes the tracer stop where the
                            // decal was placed.
                            endPoint = hit.point;
                        }
                    }

                    // Concrete is the default material, overridden by collider data or by a living
                    // player hit.
                    ColliderMaterialTypes materialType = ColliderMaterialTypes.Concrete;

                    TwitchColliderData data = hit.collider.GetComponent<TwitchColliderData>();

                    RagdollBodyPart ragdollComponent = hit.collider.GetComponent<RagdollBodyPart>();
                    bool enableBulletHitFx = true;
                    if (data != null)
                    {
                        materialType = data.MaterialType;
                    }
                    else if (ragdollComponent != null || hit.collider is CapsuleCollider)
                    {
                        Player player = hit.collider.gameObject.GetComponentInParents<Player>();
                        if (player != null && !player.IsDead)
                        {
                            materialType = ColliderMaterialTypes.Flesh;

                            if (!hitPlayer)
                            {
                                enableBulletHitFx = false;
                            }
                        }
                    }

                    if (enableBulletHitFx)
                    {
                        HitFXSystem.GetSingleton().Play(hit.point, hit.normal, materialType, isLocalPlayer);
                    }
                }

                WeaponFx.CreateBulletTracer(WeaponFx.BarrelPosition.position, endPoint);

                // Fire passes null for flags, so every ray then uses None. When flags are given,
                // each ray takes its own entry.
                WeaponFireFlags shotFlags = WeaponFireFlags.None;
                if (flags != null && i < flags.Length)
                {
                    shotFlags = flags[i];
                }

                // Meant to add the distance covered before earlier hits, so damage falloff is
                // computed on the total path length.
                float extraDistanceDueToThroughWrayard = 0f;
                // The cast length is the distance to the end point plus 0.1, so a surface lying
                // exactly at the end point is still hit. Objects found here receive 0 damage.
                if (Physics.Raycast(origin, direction, out hit, (origin - endPoint).magnitude + 0.1f, ignoreRaycastMask))
                {
                    IShootableObject[] components = hit.collider.gameObject.GetComponentsOfInterface<IShootableObject>();

                    foreach (IShootableObject component in components)
                    {
                        if (component.CanBeHitByBullet())
                        {
                            didHit = true;
                            component.HitByBullet(hit.point, 0, shotFlags, _aiBot, Id);
                        }
                    }
                }

                // Each pass casts toward the end point and damages every shootable component that
                // can take bullets. It then steps origin 0.1 past the hit and stops once the end
                // point is reached or something was hit.
                for (int ii = 0; ii < 1; ii++)
                {
                    if (Physics.Raycast(origin, direction, out hit, (origin - endPoint).magnitude + 0.1f, weaponTargetMask))
                    {
                        IShootableObject[] components = hit.collider.gameObject.GetComponentsOfInterface<IShootableObject>();

                        foreach (IShootableObject component in components)
                        {
                            if (component.CanBeHitByBullet())
                            {
                                // Headshot and nutshot are read as bits of the per-ray flags. For
                                // example, flags containing Headshot give a nonzero AND, so the
                                // headshot multiplier path applies.
                                int damage = (int)WeaponCalculator.CalculateRaycastDamage(Settings, hit.distance + extraDistanceDueToThroughWrayard, ((((byte)shotFlags) & (byte)WeaponFireFlags.Headshot) > 0), ((((byte)shotFlags) & (byte)WeaponFireFlags.Nutshot) > 0));
                                // The computed damage is doubled, as an integer, while the bot has
                                // buff 201.
                                if (_botPlayer.Buffs.HasBuff(201))
                                    damage *= 2;
                                component.HitByBullet(hit.point, damage, shotFlags, _aiBot, Id);

                                didHit = true;
                            }
                        }

                        origin = hit.point + 0.1f * direction;
                        extraDistanceDueToThroughWrayard += hit.distance;


                        //If we hit the target we are trying to hit, we don't need to cast shoot through walls
                        if ((origin - endPoint).magnitude <= 0.1f || didHit)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }


                //AddForce to Ragdoll components (Low priority)
                if (Physics.Raycast(WeaponFx.BarrelPosition.position, direction, out hit, float.PositiveInfinity, layerMask))
                {
                    if (hit.rigidbody != null && hit.rigidbody.gameObject.active)
                    {
                        hit.rigidbody.AddForce(Settings.RagdollForceMultiplier.GetValue() * direction, ForceMode.Impulse);
                    }
                }
            }
        }
        else if (shotType == ShotType.Melee)
        {
            // Candidates come from a sphere whose center is half the melee range ahead and whose
            // radius is twice the range. For example, a range of 2 gives a center 1 unit ahead and
            // a radius of 4.
            Vector3 meleeDirection = (endPoints[0].ToUnityVector() - origin).normalized;
            float closestDistance = 10000f;
            IShootableObject target = null;
            float meleeRange = Settings.MeleeRange.GetValue();
            Collider[] potentialTargets = Physics.OverlapSphere(origin + meleeDirection * (meleeRange * 0.5f), meleeRange * 2f); //make collider centered around end point of range of melee weapon in the in direction of the hit
            foreach (Collider col in potentialTargets)
            {
                IShootableObject potentialTarget = col.gameObject.GetComponentOfInterface<IShootableObject>();
                if (potentialTarget == null || !potentialTarget.CanBeHitByMelee())
                {
                    continue;
                }


                Vector3 targetPoint = col.transform.position;
                Player player = col.gameObject.GetComponent<Player>();
                // Living hostile players are aimed at their capsule center instead of the
                // transform pivot.
                if (player != null && !player.IsDead && player.IsHostile)
                {
                    CapsuleCollider cap = player.GetComponent<Collider>() as CapsuleCollider;
                    targetPoint = cap.transform.TransformPoint(cap.center);
                    
                }
                Vector3 directionToTarget = targetPoint - origin;
                float distanceToTarget = directionToTarget.magnitude;
                directionToTarget.Normalize();


                // Keeps the closest candidate. Anything within AlwaysHitRange wins without angle
                // or line-of-sight checks. Other candidates must be within range and the angle
                // limit, and a raycast toward them must hit the candidate itself first.
                if (distanceToTarget > closestDistance)
                {
                    continue;
                }

                if (distanceToTarget <= Settings.AlwaysHitRange.GetValue())
                {
                    closestDistance = distanceToTarget;
                    target = potentialTarget;
                    continue;
                }

                if (distanceToTarget <= meleeRange)
                {
                    float angle = Vector3.Angle(directionToTarget, meleeDirection);
                    if (angle < Settings.MaxMeleeAngle.GetValue())
                    {
                        RaycastHit structHit;
                        if (Physics.Raycast(origin, directionToTarget, out structHit, distanceToTarget))
                        {
                            IShootableObject hitObject = structHit.collider.gameObject.GetComponentOfInterface<IShootableObject>();
                            if (hitObject == null || hitObject != potentialTarget)
                            {
                                continue;
                            }
                        }

                        closestDistance = distanceToTarget;
                        target = potentialTarget;
                    }
                }
            }

            //We hit something, so we do damage
            if (target != null)
            {
                WeaponFireFlags shotFlags = WeaponFireFlags.None;
                if (flags != null && flags.Length > 0)
                {
                    shotFlags = flags[0];
                }
                // Melee damage uses the first flag entry, including the backstab bit. No attacker
                // entity is passed to the target.
                int damage = (int)WeaponCalculator.CalculateMeleeDamage(Settings, (((byte)shotFlags) & (byte)WeaponFireFlags.Headshot) > 0, (((byte)shotFlags) & (byte)WeaponFireFlags.Nutshot) > 0, (((byte)shotFlags) & (byte)WeaponFireFlags.Backstab) > 0);
                target.HitByMelee(damage, shotFlags, null, Id);
            }
        }

        // Melee plays melee effects, and every other shot type plays the fire sound at this
        // transform. The muzzle flash depends only on the caller's argument.
        if (shotType == ShotType.Melee)
        {
            WeaponFx.CreateMeleeEffects(hitPlayer);
        }
        else
        {
            WorldAudioManager.Instance.PlayAudio(WeaponFx.fireSoundClip, WorldAudioManager.AudioSourceType.Guns, transform.position, transform);
        }


        if (playMuzzleFlash)
        {
            WeaponFx.CreateMuzzleFlash(isLocalPlayer);
        }
    }

    /// <summary>
    /// Fires one shot. It returns false only for an empty hitscan or projectile magazine or an
    /// unhandled shot type. distanceToTarget limits the first obstruction raycast.
    /// </summary>
    public bool Fire(float distanceToTarget)
    {
        bool hitSomething = false;
        ShotType shotType = Settings.ShotType.GetValue();

        //Origin of hitscan weapons to determine spread
        Vector3 origin = _botPlayer.gunCameraTransform.position;

        switch (shotType)
        {
            case ShotType.Melee:
                float meleeRange = Settings.MeleeRange.GetValue();
                Vector3 spawnPos = _botPlayer.gunCameraTransform.position;
                origin = spawnPos;

                WeaponFireFlags shotFlags = WeaponFireFlags.None;

                // The target counts as backstabbed when the bot stands behind it, meaning the
                // offset from the target has a negative dot product with the target's forward, and
                // both face roughly the same way, meaning a dot above 0.2, about 78 degrees.
                Player player = GetMeleeTarget();
                Vector3 playerTargetDirection = _botPlayer.gunCameraTransform.forward;

                if (player != null && Vector3.Dot((spawnPos - player.transform.position), player.transform.forward) < 0f && Vector3.Dot(player.transform.forward, playerTargetDirection) > 0.2f)
                {
                    shotFlags |= WeaponFireFlags.Backstab;
                }

                hitSomething = player != null;

                return true;

			case ShotType.Hitscan:
			case ShotType.Projectile:
				// Hitscan and projectile shots need a round in the magazine, and nothing else runs
				// when it is empty.
				if (MagAmmo <= 0) return false;

				Vector3 shotPosition = _botPlayer.gunCameraTransform.position;


				// Projectile shots start at the barrel, while hitscan shots start at the gun
				// camera.
				if (Settings.ShotType.GetValue() == ShotType.Projectile)
				{
					shotPosition = WeaponFx.BarrelPosition.position;
				}

				int raysPerShot = Settings.RaysPerShot.GetValue();

				WeaponFireFlags[] flags = new WeaponFireFlags[raysPerShot];

				Twitch.Math.Vector3[] endPoints = new Twitch.Math.Vector3[raysPerShot];
				Twitch.Math.Vector3[] directionPoints = new Twitch.Math.Vector3[raysPerShot];

				Transform playerCamTransform = _botPlayer.gunCameraTransform;
				float shotSpreadAngle = Settings.ShotSpread.GetValue();
				// Per-pellet spread only applies to multi-ray weapons. A single ray uses the
				// reticle spread.
				bool hasBulletSpread = raysPerShot > 1 && shotSpreadAngle > 0f; //a single slug shotgun will not have bullet spread

                float currentAngularSpread = Reticle.CurrentSpread;

                // Blends the reticle spread toward the aim spread by the zoom curve. For example,
                // 0.05 rad blended toward 1 degree (0.01745 rad) at a curve value of 0.5 gives
                // 0.05 + (0.01745 - 0.05) * 0.5 ≈ 0.0337 rad.
                if (_aiBot.IsZooming)
                {
                    float zoomSpread = (Settings.AimSpread.GetValue()) * Mathf.Deg2Rad;
                    float spreadDifference = currentAngularSpread;
                    float zoomPercentage = GlobalResources.GetGlobalResources().ZoomAccuracyCurve.Evaluate(_aiBot.PercentZoomedIn);
                    float currentZoomAng = currentAngularSpread + ((zoomSpread - spreadDifference) * zoomPercentage);
                    currentAngularSpread = currentZoomAng;
                }

				//draw the rays for the weapon
				ILivingEntity playerHit = null;
                float maxRange = Settings.MaxRange.GetValue();
				for (int i = 0; i < raysPerShot; i++)
				{
                    //get the random spread
                    Vector3 vector = GetRandomShotDirection(currentAngularSpread);

                    //If we have a spread weapon, make sure to use its spread, don't use the spread of the reticle
                    if (hasBulletSpread)
                    {
                        // Pellet spread is divided by the reticle's bloom scale.
                        vector = GetRandomShotDirection(shotSpreadAngle / Reticle.BloomScale);
                    }

                    Vector3 direction = playerCamTransform.TransformDirection(vector);

					//Create a fake ray that's a few meters outside player to handle transparent objects such as glass
					origin = shotPosition + direction.normalized * 0.6f;


					//save off the direction so we have it for Twitch ext
					directionPoints[i] = direction.ToTwitchVector();

					flags[i] = WeaponFireFlags.None;

					RaycastHit hit;

					Vector3 endPoint = shotPosition + direction * maxRange;

                    // An obstruction within distanceToTarget on weaponHitMask ends the ray at the
                    // obstruction, and the target cast is skipped.
                    bool didRaycastHit = Physics.Raycast(shotPosition, direction, out hit, distanceToTarget,
                        weaponHitMask);

					if (!didRaycastHit)
					{
						// With no obstruction, an unlimited cast on weaponTargetMask looks for the
						// target. The default end point is the max-range point along the ray.
						if (Physics.Raycast(origin, direction, out hit, float.PositiveInfinity, weaponTargetMask))
						{
							endPoint = hit.point;

							// Hits on the bot's own collider are ignored. playerHit is overwritten
							// for each ray whose target cast hits some other collider.
							if (hit.collider.transform != _botPlayer.transform)
							{
								playerHit = hit.collider.GetComponent<ILivingEntity>();
								if (playerHit != null)
								{
									hitSomething = true;
                                    float outBulletDistance = 0f;
                                    Twitch.Math.Ray botFireRay = new Twitch.Math.Ray(shotPosition.ToTwitchVector(), direction.ToTwitchVector());
                                    if (playerHit.entityType == EntityType.Player)
                                    {
                                        AiLocalPlayer botTarget = playerHit.gameObject.transform.GetComponent<AiLocalPlayer>();
                                        Twitch.Math.Sphere nutSphere = botTarget.GetNutshotSphere();
                                        // The ray is tested against the target's nutshot and
                                        // headshot spheres independently, so both flags can be set
                                        // on one ray.
                                        if (botFireRay.Raycast(nutSphere, ref outBulletDistance))
                                        {
                                            flags[i] |= WeaponFireFlags.Nutshot;
                                        }
                                        Twitch.Math.Sphere headSphere = botTarget.GetHeadshotSphere();
                                        if (botFireRay.Raycast(headSphere, ref outBulletDistance))
                                        {
                                            flags[i] |= WeaponFireFlags.Headshot;
                                        }
                                    }
                                    else if (playerHit.entityType == EntityType.Agent)
                                    {
                                        Player agent = playerHit.gameObject.transform.GetComponent<Player>();
                                        Twitch.Math.Sphere nutSphere = agent.GetNutshotSphere();
                                        if (botFireRay.Raycast(nutSphere, ref outBulletDistance))
                                        {
                                            flags[i] |= WeaponFireFlags.Nutshot;
                                        }
                                        Twitch.Math.Sphere headSphere = agent.GetHeadshotSphere();
                                        if (botFireRay.Raycast(headSphere, ref outBulletDistance))
                                        {
                                            flags[i] |= WeaponFireFlags.Headshot;
                                        }
                                    }
                                }

                            }
						}
					}
					else
					{
						endPoint = hit.point;
					}

					endPoints[i] = endPoint.ToTwitchVector();
				}


				_botPlayer.LastTimeShotFired = Time.time;

				// The two session kinds are checked separately, and each one that applies gets the
				// shot origin, per-ray directions and flags.
				if (gameSession.IsAISession)
				{
					((AiGameSession)GameSession.Instance).BotSendWeaponFireToServer(shotPosition.ToTwitchVector(),
					directionPoints, flags, BaseDefinition, _botPlayer);
				}
                if (gameSession.IsTdAISession)
				{
					((TdAiGameSession)GameSession.Instance).BotSendWeaponFireToServer(shotPosition.ToTwitchVector(),
					directionPoints, flags, BaseDefinition, _botPlayer);
				}
                // Agents get the standard weapon effects with the per-ray flags. Any other hit
                // entity, or none, goes through the bot method with a null flags array.
                if (playerHit != null)
                {
                    if (playerHit.entityType == EntityType.Agent)
                    {
                        //It's an agent, so do normal stuff                        
                        WeaponFx.DrawRaysAndFx(endPoints, true, false, false, hitSomething, flags);
                    }
                    else
                    {
                        AiOnPlayer_DrawRaysAndFx(origin, endPoints, true, false, false, true, null);

                    }
                }
                else
                {
                    AiOnPlayer_DrawRaysAndFx(origin, endPoints, true, false, false, false, null);
                }

				// After a shot, one round leaves the magazine, recoil grows by the per-shot
				// amount, and the reticle blooms.
				MagAmmo--;
				currentRecoil += Settings.RecoilPerShot.GetValue();
				Reticle.PerformAction(CrosshairAction.Fire);

				return true;

		}
        return false;
    }

    /// <summary>
    /// Melee is always ready, ranged types need a loaded round, and any other shot type reports
    /// false.
    /// </summary>
    public bool CanFire()
    {
        ShotType shotType = Settings.ShotType.GetValue();
        switch (shotType)
        {
            case ShotType.Melee:
                return true; //We are always ready to melee

            case ShotType.Hitscan:
            case ShotType.Projectile:
                return MagAmmo > 0;

        }

        return false; //Unhandled ShotType

    }

    /// <summary>
    /// Builds a local direction with z forward: a random roll around the axis and a tilt uniform in
    /// [-max, max]. For example, a max of 0 yields (0, 0, 1). Since the tilt is uniform, directions
    /// cluster toward the center of the cone.
    /// </summary>
    private Vector3 GetRandomShotDirection(float maxSpreadRadians)
    {
        float angle = Random.value * Mathf.PI * 2; //random angle from 0 to 360 (0 to 2 PI radians)
        float zAngle = (-1 + Random.value * 2) * maxSpreadRadians; // random angle from -spreadAmount to spreadAmount

        Vector3 vector = new Vector3(Mathf.Cos(angle) * Mathf.Sin(zAngle), Mathf.Sin(angle) * Mathf.Sin(zAngle), Mathf.Cos(zAngle));
        return vector;
    }

    /// <summary>
    /// Fills the magazine first and puts the rest in reserve. For example, 30 per mag and 120 max
    /// gives 30 and 90. A max of 20 still loads 30 with 0 reserve.
    /// </summary>
    public void InitializeAmmo()
    {
        if (Settings != null)
        {
            MagAmmo = Settings.RoundsPerMagazine.GetValue();
            AmmoRemaining = Mathf.Max(0, Settings.MaxAmmo.GetValue() - MagAmmo);
        }
        else
        {
            Debug.LogError("Initializing weapon ammo without a Settings to initialize from");
        }
    }

    /// <summary>
    /// True when the reserve equals max ammo minus the current magazine. For example, a mag of 30
    /// with a reserve of 90 at a max of 120.
    /// </summary>
    public bool HasFullAmmo
    {
        get { return AmmoRemaining == Settings.MaxAmmo.GetValue() - MagAmmo; }
    }

    /// <summary>
    /// Treats the argument as the new total. The magazine is filled up to capacity and the
    /// remainder goes to reserve. For example, 45 with 30 per mag gives 30 and 15, and 10 gives 10
    /// and 0. An unchanged total returns early, so a partly emptied magazine keeps its split.
    /// </summary>
    public void SetAmmo(int newAmmoAmount)
    {
        if (newAmmoAmount == AmmoRemaining + MagAmmo)
        {
            //if this is an ammo set but the weapon didn't lose or gain any ammo, just ignore it
            return;
        }

        MagAmmo = Mathf.Min(newAmmoAmount, Settings.RoundsPerMagazine.GetValue());
        AmmoRemaining = newAmmoAmount - MagAmmo;
    }

    /// <summary>
    /// Mirrors the melee selection but measures from the bot's head and accepts only living hostile
    /// Player objects. Its line-of-sight check passes when the first thing hit is a capsule
    /// collider carrying a Player. Non-melee weapons get null.
    /// </summary>
    public Player GetMeleeTarget()
    {

        ShotType shotType = Settings.ShotType.GetValue();
        if (shotType != ShotType.Melee)
        {
            return null;
        }

        Vector3 meleeDirection = _botPlayer.HeadTransform.position;
        Vector3 meleeDirection2 = _botPlayer.HeadTransform.forward;
        float closestDistance = 10000f;
        Player target = null;
        float meleeRange = Settings.MeleeRange.GetValue();
        Collider[] potentialTargets = Physics.OverlapSphere(meleeDirection + meleeDirection2 * (meleeRange * 0.5f), meleeRange * 2f); //make collider centered around end point of range of melee weapon in the in direction of the hit
        foreach (Collider col in potentialTargets)
        {

            Player player = col.gameObject.GetComponent<Player>();
            if (player == null || player.IsDead || !player.IsHostile)
            {
                continue;
            }

            CapsuleCollider cap = player.GetComponent<Collider>() as CapsuleCollider;
            Vector3 targetPoint = cap.transform.TransformPoint(cap.center);



            Vector3 directionToTarget = targetPoint - meleeDirection;
            float distanceToTarget = directionToTarget.magnitude;
            directionToTarget.Normalize();

            if (distanceToTarget > closestDistance)
            {
                continue;
            }

            if (distanceToTarget <= Settings.AlwaysHitRange.GetValue())
            {
                closestDistance = distanceToTarget;
                target = player;
                continue;
            }

            if (distanceToTarget <= meleeRange)
            {
                float angle = Vector3.Angle(directionToTarget, meleeDirection2);
                if (angle < Settings.MaxMeleeAngle.GetValue())
                {
                    RaycastHit structHit;
                    if (Physics.Raycast(meleeDirection, directionToTarget, out structHit, distanceToTarget))
                    {
                        if ((structHit.collider as CapsuleCollider) == null || structHit.collider.gameObject.GetComponent<Player>() == null)
                        {
                            continue;
                        }
                    }

                    closestDistance = distanceToTarget;
                    target = player;
                }
            }
        }

        if (target == null)
        {
            Debug.Log(" - FAIL: No suitable target found");
        }
        else
        {
            Debug.Log(" - GOOD: Target found: ");
        }



        return target;
    }

    /// <summary>
    /// Callers are expected to check CanReload first. A single-round revolver moves one round from
    /// reserve to magazine. Other weapons pool both and refill up to capacity. For example, a mag
    /// of 5 and a reserve of 20 with 30 per mag gives 25 and 0.
    /// </summary>
    public void Reload()
    {
        //modified from Player.m_ReloadMagFromReserve
        int maxRounds = Settings.RoundsPerMagazine.GetValue();

        if (BaseDefinition.ReloadType == ReloadType.SingleRoundRevolver)
        {
            AmmoRemaining--;
            MagAmmo++;
        }
        else
        {
            AmmoRemaining += MagAmmo;
            MagAmmo = Mathf.Min(maxRounds, AmmoRemaining);
            AmmoRemaining -= MagAmmo;
        }
    }

    /// <summary>
    /// The sum of the loaded magazine and the reserve, the same total that SetAmmo takes as its
    /// argument.
    /// </summary>
    public int TotalAmmo
    {
        get { return AmmoRemaining + MagAmmo; }
    }
}
