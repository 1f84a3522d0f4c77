/*
 * Drives one player weapon on the client. It holds magazine and reserve ammo, recoil state and the
 * augmented settings, and turns a fire request into local raycasts, a fire message to the game
 * session and visual effects. Awake builds the raycast mask and, when a game session exists, loads
 * the base definition. Init then builds Settings from that definition plus unlocked nodes,
 * attached mods, equipped skills and active buffs, and only after that fills the ammo. Fire,
 * Reload and SetAmmo change the ammo counters, and Fire adds recoil that Update decays and
 * CalculateRecoilOffset reads. Effect triggers gathered by UpdateTriggerMaterials receive fire and
 * visibility notifications, plus ammo and reload state on every physics step.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Apex;
using Apex.LoadBalancing;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Weapons/Weapon Script")]
public partial class WeaponScript : MonoBehaviour
{

    /// <summary>
    /// Builds a random recoil offset from the current recoil fraction. The recoil path curves give
    /// the centre of the offset and the bounds curves give a half-width around it, both scaled by
    /// the Settings magnitudes and the multiplier. For example, with magnitude x 2, width 4, both
    /// curves returning 0.5 and multiplier 1, the centre is 1 and the half-width is 4 * 0.5 / 2 =
    /// 1, so x is drawn from 0 to 2.
    /// </summary>
    public Vector2 CalculateRecoilOffset(float multiplier)
    {
        var recoilMagnitude = new Rect(Settings.RecoilMagnitudeX.GetValue(), Settings.RecoilMagnitudeY.GetValue(), Settings.RecoilMagnitudeWidth.GetValue(), Settings.RecoilMagnitudeHeight.GetValue());
        
        // Fraction of the maximum recoil; Update keeps currentRecoil at zero or above, so a
        // settled weapon evaluates the curves at 0.
        float currentPercent = (currentRecoil / MAX_RECOIL);

        float x = recoilMagnitude.x * RecoilPathX.Evaluate(currentPercent) * multiplier;
        float y = recoilMagnitude.y * RecoilPathY.Evaluate(currentPercent) * multiplier;

        float boundsX = recoilMagnitude.width * RecoilBoundsWidth.Evaluate(currentPercent) / 2.0f * multiplier;
        float boundsY = recoilMagnitude.height * RecoilBoundsHeight.Evaluate(currentPercent) / 2.0f * multiplier;

        // Ensure the bounds values are non-negative
        boundsX = Math.Abs(boundsX);
        boundsY = Math.Abs(boundsY);

        Vector2 recoilOffset;
        // With non-negative half-widths the minimum passed to Random.Range is never above the
        // maximum, even when a curve or magnitude is negative.
        recoilOffset.x = UnityEngine.Random.Range(x - boundsX, x + boundsX);
        recoilOffset.y = UnityEngine.Random.Range(y - boundsY, y + boundsY) * -1.0f; // Flip Y back up

        return recoilOffset;
    }

    public WeaponFx WeaponFx { get; private set; }
    public WeaponReticle Reticle { get; private set; }

    public string Name
    {
        get
        {
			// Falls back to the GameObject name with Unity's "(Clone)" suffix removed when no
			// definition is loaded, so an instantiated copy reports its prefab's name.
			return this.BaseDefinition == null ? this.name.Replace("(Clone)", string.Empty) : this.BaseDefinition.Name;
		}
    }
    public int MagAmmo { get; private set; }                // How much the weapon has in the magazine
    public int AmmoRemaining { get; private set; }          // How much extra ammo is left

    public WeaponDefinition BaseDefinition { get; private set; }
    public AugmentedWeaponSettings Settings { get; private set; }
    /// <summary>
    /// Maps each mod category to one mod name, so a category holds at most one mod; GatherAugments
    /// looks each name up in the base definition's Mods.
    /// </summary>
    public Dictionary<WeaponModCategory, string> AttachedMods { get; private set; }
    /// <summary>
    /// Node ids that GatherAugments uses as keys into the base definition's Nodes.
    /// </summary>
    public List<short> UnlockedNodes { get; private set; }

    /// <summary>
    /// Setting forwards the equipped state to every effect trigger before changing WeaponFx;
    /// reading asks only WeaponFx.
    /// </summary>
    public bool IsVisible {
      set {
        foreach (var trigger in WeaponEffectTriggers) {
          trigger.OnWeaponEquipped(value);
        }
        WeaponFx.IsVisible = value;
      }
      get {
        return WeaponFx.IsVisible;
      }

    }

    /// <summary>
    /// Removes the WeaponReticle component that Init added to this GameObject.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(Reticle);
    }

    void Awake()
    {
        AttachedMods = new Dictionary<WeaponModCategory, string>();
        UnlockedNodes = new List<short>();

        this.WeaponFx = this.gameObject.GetComponent<WeaponFx>();

        //Setup layer mask for hit-detection
        this.layerMask = 1 << LayerMask.NameToLayer("Weapon");
        this.layerMask = this.layerMask | (1 << LayerMask.NameToLayer("Hud"));
        this.layerMask = this.layerMask | (1 << LayerMask.NameToLayer("Ignore Raycast"));
        this.layerMask = this.layerMask | (1 << LayerMask.NameToLayer("Apex_Level_Objects"));
        this.layerMask = this.layerMask | (1 << LayerMask.NameToLayer("Apex_Ground"));

        // Inverting the mask makes raycasts skip those five layers and test every other layer;
        // Fire uses it for its hit raycast, while the melee checks in GetMeleeTarget use no mask.
        this.layerMask = ~this.layerMask;

        // Without a game session the component disables itself, so Unity stops calling Update and
        // FixedUpdate and BaseDefinition is not loaded here.
        if (GameSession.Instance == null)
        {
            enabled = false;
            return;
        }

		this.gameSession = GameSession.Instance;
        // Loads BaseDefinition for the current Id; Init sets Id from the player data later.
        UpdateGameData();
    }

    void Update()
    {
        // Reduce the recoil offset of the weapon, over time
        if (this.currentRecoil > 0)
        {
            // Recoil decays linearly: at 10 per second and a 0.016 s frame it drops by 0.16 that
            // frame, and the clamp stops it at zero instead of letting it go negative.
            this.currentRecoil -= Settings.RecoilDecayPerSecond.GetValue() * Time.deltaTime;
            this.currentRecoil = Mathf.Max(this.currentRecoil, 0); // Clamp the recoil
        }

        EDITOR_CurrentRecoil = currentRecoil;

    }

    // For weapons loaded by the weapon spawner, we need to wait a frame after creation
    // before doing clip setup
    public void SetupClipReset()
    {
        // Starts the search only while no clip is known, so a call after the clip was found does
        // nothing.
        if (clip == null)
        {
            StartCoroutine(WaitOneFrame());
        }
    }

    /// <summary>
    /// Waits one frame and then searches the hierarchy for a child named clip. On failure it starts
    /// a fresh coroutine that waits another frame, so it retries every frame until the child
    /// appears or the GameObject is deactivated or destroyed.
    /// </summary>
    System.Collections.IEnumerator WaitOneFrame()
    {
        yield return null;
        clip = GameObjectUtilities.FindChildRecursive(this.transform, "clip");
        if (clip != null)
        {
            // Stores the rest position that ResetWeaponClipPos restores.
            this.ClipStartPos = clip.localPosition;
        }
        else
        {
            StartCoroutine(WaitOneFrame());
        }
    }

    public void Init(PlayerWeaponData playerWeaponData)
    {
        // Needs LocalPlayer.Instance here and for the condition evaluator passed to Settings
        // below, so Init must run once the local player exists.
        cameraAnimation = LocalPlayer.Instance.gameObject.GetComponentInChildren<CameraAnimation>(true);
        Id = playerWeaponData.WeaponID;

        // When the Id is unknown only a warning is logged; the reticle, WeaponFx and ammo setup
        // below still run with whatever Settings holds.
        if (GlobalGameData.Data != null && GlobalGameData.Data.WeaponsByID.ContainsKey(Id))
        {
            // Copy the appropriate data from the player profile
            AttachedMods = new Dictionary<WeaponModCategory, string>();
            // Copies into fresh collections, so later changes to the player data collections do
            // not reach this weapon's lists.
            foreach (KeyValuePair<WeaponModCategory, string> item in playerWeaponData.Mods)
            {
                AttachedMods.Add(item.Key, item.Value);
            }

            UnlockedNodes = new List<short>();
            foreach (short item in playerWeaponData.UnlockedNodes)
            {
                UnlockedNodes.Add(item);
            }

            // Settings reads BaseDefinition through a lambda, so it sees whatever definition
            // UpdateGameData has loaded at the time it evaluates, and it calls
            // CollectWeaponAugments to gather modifiers.
            Settings = new AugmentedWeaponSettings(
                () => this.BaseDefinition,
                CollectWeaponAugments,
                LocalPlayer.Instance.EvaluateGameStateCondition
                );

            Settings.ResetAugmentCache();
        }
        else
        {
            Debug.LogWarning("Cannot find WeaponData for the weap ID: " + Id);
        }
        // The reticle is created here rather than in Awake, and OnDestroy destroys it; Fire reads
        // its spread and bloom scale.
        this.Reticle = this.gameObject.AddComponent<WeaponReticle>();
        this.Reticle.InitializeCrosshair(this);
        this.Reticle.IsVisible = false;

        this.WeaponFx.Init(playerWeaponData, Settings);

        InitializeAmmo(); // After weapon settings have been populated, we can get an accurate value for the ammo
    }

    /// <summary>
    /// Adds to the cache the augments of every unlocked node and then those of every attached mod,
    /// keyed by stat hash. Nodes are looked up by id and mods by name in BaseDefinition, so
    /// BaseDefinition must already be loaded.
    /// </summary>
    public void GatherAugments(AugmentCache augments)
    {
        // First in the cache, add the weapon's natural augments
        foreach (var node in this.UnlockedNodes)
        {
			WeaponNodeDefinition nodeDef = BaseDefinition.Nodes[node];
            foreach (Augment augment in nodeDef.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }

        // Next go through attached mods, updating any of the setting if necessary
        foreach (var kvp in this.AttachedMods)
        {
            string modName = kvp.Value;

            WeaponModDefinition modDef = BaseDefinition.Mods[modName];
            foreach (Augment augment in modDef.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }
    }

    public void ResetWeaponClipPos()
    {
        if (this.clip != null)
        {
            this.clip.localPosition = this.ClipStartPos;
        }
    }

    /// <summary>
    /// Augment source handed to Settings. Weapon node and mod augments come first, then those of
    /// equipped skills, then those of the local player's active buffs.
    /// </summary>
    void CollectWeaponAugments(AugmentCache augments)
    {

        GatherAugments(augments);

        // Reads the loadout from the global profile each time, so Settings picks up the current
        // skills whenever it gathers.
        foreach (Int16 skillId in ProfileManager.Profile.Skills.Loadout.Slots)
        {
            // Skip 0 category and the like
            if (skillId == 0)
                continue;

            // Add the augments of each equipped skill
            SkillDefinition skillDef = GlobalGameData.Data.GetSkill(skillId);
            foreach (Augment augment in skillDef.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }

        // "and" augments from buffs
        foreach (KeyValuePair<Int16, PlayerBuff> kvp in LocalPlayer.Instance.Buffs.ActiveBuffs)
        {
            Int16 buffID = kvp.Key;

			BuffDefinition buffDef = GlobalGameData.Data.GetBuff(buffID);
            foreach (Augment augment in buffDef.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }
    }

    public void UpdateScopeTexture(String scopeTextureName)
    {
        // Loads the texture by name and stops if it is the object already held; the HUD overlay
        // changes only while this weapon is the equipped one.
        var texture = (Texture2D)ResourceBundle.Load("Materials/ScopeTextures/" + scopeTextureName);
        if (ScopeTexture == texture)
            return;

        ScopeTexture = texture;

        if (LocalPlayer.Instance.EquippedWeapon == this)
        {
			SessionUIRoot.Instance.HUD.SetScopeOverlayTexture(ScopeTexture);
        }
    }

    public void UpdateCrosshairs(String crosshairPrefabName)
    {
        // Follows the same pattern for the crosshair prefab. The reticle is rebuilt only when a
        // prefab loaded, but a failed load still sets CrosshairPrefab to null.
        var shiftCrosshairPrefab = (GameObject)ResourceBundle.Load("Prefabs/Crosshairs/" + crosshairPrefabName);
        if (shiftCrosshairPrefab == CrosshairPrefab)
            return;

        CrosshairPrefab = shiftCrosshairPrefab;

        if (CrosshairPrefab != null)
        {
            this.Reticle.InitializeCrosshair(this);
        }
    }

    // Updates the weapon data from the global data reference.  Called at game startup and whenever
    // global data is refreshed.
    public void UpdateGameData()
    {
        // Awake calls this too; for an unknown Id, BaseDefinition keeps its previous value.
        if (GlobalGameData.Data != null && GlobalGameData.Data.WeaponsByID.ContainsKey(Id))
        {
            this.BaseDefinition = GlobalGameData.Data.GetWeaponByID(Id);
            WeaponFx.UpdateGameData();
        }
        else
        {
            Debug.LogWarning("Cannot find WeaponData for the weap ID: " + Id);
        }
    }

    public bool CanReload()
    {

        // if there is ammo left, and the clip is not already full
        if (this.AmmoRemaining > 0 && this.MagAmmo < Settings.RoundsPerMagazine.GetValue())
            return true;

        return false;
    }

    /// <summary>
    /// Performs one shot or swing and reports whether it happened. Melee always returns true,
    /// projectile and hitscan return false on an empty magazine, and any other shot type returns
    /// false with no effects.
    /// </summary>
    public bool Fire()
    {
        bool localPlayerHit = false;
        ShotType shotType = Settings.ShotType.GetValue();
        float shotsPerSecond = Settings.ShotsPerSecond.GetValue();

        if (shotType == ShotType.Melee)
        {
            // Do a melee attack!
            float range = Settings.MeleeRange.GetValue();

            Vector3 ray = LocalPlayer.Instance.MainCamera.transform.position;
            WeaponFireFlags flags = WeaponFireFlags.None;
            Player target = GetMeleeTarget();
            if (target != null)
            {
                // are we blocking the hit?
                Vector3 targetNormal = (LocalPlayer.Instance.MainCamera.transform.forward);

                Twitch.Math.Ray hitRay = new Twitch.Math.Ray(ray.ToTwitchVector(), targetNormal.ToTwitchVector());

                // Both checks hold when the camera is on the side opposite the target's forward
                // and the target's forward has a dot product above 0.2 with the view direction, so
                // the two face roughly the same way.
                if (Vector3.Dot(ray - target.transform.position, target.transform.forward) < 0.0f &&
                    Vector3.Dot(target.transform.forward, targetNormal) > 0.2f)
                {
                    flags |= WeaponFireFlags.MeleeBlock;
                }
            }


            var testBase = BaseDefinition;
            // The server receives only the camera position, the view direction and the flags, not
            // the chosen target.
            this.gameSession.SendWeaponFireToServer(
                ray.ToTwitchVector(),
                new Twitch.Math.Vector3[1] { (LocalPlayer.Instance.MainCamera.transform.forward).ToTwitchVector() },
                new WeaponFireFlags[1] { flags }, testBase);

            // The drawn end point is always at full melee range along the view, whether or not a
            // target was found.
            Twitch.Math.Vector3[] hitPositions = new Twitch.Math.Vector3[1] { (ray + (range * LocalPlayer.Instance.MainCamera.transform.forward)).ToTwitchVector() };
            if (target != null)
            {
                localPlayerHit = true;
            }
            
            this.WeaponFx.DrawRaysAndFx(hitPositions, true, true, false, localPlayerHit, new [] { flags });

            AnimState attackState = cameraAnimation.GetStateData("Fire");
            if (attackState != null)
            {
                foreach (Animation anim in cameraAnimation.components)
                {
                    // Sets each clip's speed so one play lasts one shot interval: speed = length *
                    // shotsPerSecond, so a 0.5 s clip at 4 shots per second plays at speed 2.
                    anim[attackState.SelectedClip.name].speed = attackState.SelectedClip.length / (1.0f / shotsPerSecond);
                }
                cameraAnimation.SetState("Fire");
            }
            
            foreach (IWeaponEffectTrigger trigger in WeaponEffectTriggers) {
              trigger.OnFire();
            }
            return true;
        }

        if (shotType == ShotType.Projectile || shotType == ShotType.Hitscan)
        {
            // Out of ammo? Can't fire
            if (MagAmmo <= 0)
                return false;

            // Get the position and vector of the ray
            Vector3 rayOrigin = LocalPlayer.Instance.MainCamera.transform.position;

            // Projectiles start at the barrel; hitscan rays start at the camera.
            if (shotType == ShotType.Projectile)
                rayOrigin = this.WeaponFx.BarrelPosition.position;

            int raysPerShot = Settings.RaysPerShot.GetValue();

            WeaponFireFlags[] fireFlags = new WeaponFireFlags[raysPerShot];
            Twitch.Math.Vector3[] hitPositions = new Twitch.Math.Vector3[raysPerShot];
            Twitch.Math.Vector3[] orientations = new Twitch.Math.Vector3[raysPerShot];


            // Arbitrarily get the transform of the main camera, not sure if this is the best approach
            Transform cameraTransform = LocalPlayer.Instance.MainCamera.transform;
            
            // Need shot spread... but very specific case
            float shotSpread = Settings.ShotSpread.GetValue();
            // Rays use the reticle-based accuracy unless the weapon fires several rays with a
            // positive shot spread; then each ray uses shotSpread divided by the reticle bloom
            // scale.
            bool multiShot = raysPerShot > 1 && shotSpread > 0f;
            float shotAccuracy = this.Reticle.CurrentSpread;
            if (LocalPlayer.Instance.IsZooming) {
              float aimSpread = (Settings.AimSpread.GetValue() * Mathf.Deg2Rad);
              float normalAccuracy = this.Reticle.CurrentSpread;
              // While zooming, accuracy moves from the reticle spread toward the aim spread by the
              // curve weight: with 0.1 and 0.02 rad and weight 0.75, the result is 0.1 + (0.02 -
              // 0.1) * 0.75 = 0.04.
              float weightToZoomedAccuracy = GlobalResources.GetGlobalResources().ZoomAccuracyCurve.Evaluate(LocalPlayer.Instance.PercentZoomedIn);
              float accuracyDifference = (aimSpread - normalAccuracy);
              float accuracyDelta = accuracyDifference * weightToZoomedAccuracy;
              float finalAccuracy = normalAccuracy + accuracyDelta;
              shotAccuracy = finalAccuracy;
            }

            for (Int32 i = 0; i < raysPerShot; ++i)
            {
                // rand.x, rand.y => [-1.0, 1.0]
                Vector3 spread = GetRandomShotDirection(shotAccuracy);
                // For multi-ray shots this replaces the direction drawn just above.
                if (multiShot) {
                    spread = GetRandomShotDirection(shotSpread / this.Reticle.BloomScale);
                }

                // Maps local +Z onto the camera's forward, so spread is measured around the view
                // direction.
                Vector3 orientation = cameraTransform.TransformDirection(spread);
                orientations[i] = orientation.ToTwitchVector();
                fireFlags[i] = WeaponFireFlags.None;

                RaycastHit hit;
                // Sets the end point for a miss at MaxRange; the raycast itself has no distance
                // limit, so a hit beyond MaxRange still moves the point.
                Vector3 hitPosition = rayOrigin + orientation * Settings.MaxRange.GetValue();
                if(Physics.Raycast(rayOrigin, orientation, out hit, Mathf.Infinity, this.layerMask))
                {
                    hitPosition = hit.point;

                    // If we hit a player's capsule collider, send the fireInfo
                    Player hitPlayer = null; 
                    // Only a capsule collider with a Player among its parents counts as a player
                    // hit, and it sets localPlayerHit for the effects.
                    if(hit.collider is CapsuleCollider && ((hitPlayer = hit.transform.GetComponentInParent<Player>()) != null))
                    {
                        localPlayerHit = true;
                        float dist = 0;
                        // See if the shot would have also hit a nut sphere
                        Twitch.Math.Ray nutshotRay = new Twitch.Math.Ray(rayOrigin.ToTwitchVector(), orientation.ToTwitchVector());
                        Twitch.Math.Sphere nutshotSphere = hitPlayer.GetNutshotSphere();
                        // Tests the same ray against analytic spheres taken from the hit player,
                        // so one ray can carry both NutKill and HeadKill.
                        if (nutshotRay.Raycast(nutshotSphere, ref dist)) {
                            fireFlags[i] |= WeaponFireFlags.NutKill;
                        }

                        // See if the shot would have also hit a head sphere
                        Twitch.Math.Sphere headshotSphere = hitPlayer.GetHeadshotSphere();
                        if (nutshotRay.Raycast(headshotSphere, ref dist)) {
                            fireFlags[i] |= WeaponFireFlags.HeadKill;
                        }
                    }
                }

                hitPositions[i] = hitPosition.ToTwitchVector();
            }

            // Actually send the fire command
            this.gameSession.SendWeaponFireToServer(rayOrigin.ToTwitchVector(), orientations, fireFlags, BaseDefinition);
            // Uses the magazine count from before this shot is removed: 3 of 30 gives 0.1, which
            // counts as low when lowAmmoSoundPct is 0.1 or more.
            bool lowAmmo = ((float)MagAmmo) / ((float)Settings.RoundsPerMagazine.GetValue()) <= lowAmmoSoundPct; 
            // The second argument is false only when zooming with a scope texture set.
            this.WeaponFx.DrawRaysAndFx(hitPositions, !LocalPlayer.Instance.IsZooming || !ScopeTexture, true, lowAmmo, localPlayerHit, fireFlags);

            AnimState fireState = cameraAnimation.GetStateData("Fire");
            if (fireState != null)
            {
                foreach (Animation anim in cameraAnimation.components)
                {
                    anim[fireState.SelectedClip.name].speed = fireState.SelectedClip.length / (1.0f / shotsPerSecond);
                }
                cameraAnimation.SetState("Fire");
            }

            // decrement ammo and increment recoil
            MagAmmo -= 1;
            currentRecoil += Settings.RecoilPerShot.GetValue();

            Reticle.PerformAction(CrosshairAction.Fire);

            foreach (IWeaponEffectTrigger trigger in WeaponEffectTriggers) {
              trigger.OnFire();
            }

            return true;
        }

        return false;
    }

    public bool CanFire()
    {
        // basically a sanity check to see if anim event triggered properly
        ShotType shotType = Settings.ShotType.GetValue();
        // Melee needs no ammo, ranged types need a round in the magazine, and any other type
        // cannot fire.
        if (shotType == ShotType.Melee)
        {
            return true;
        }

        if (shotType == ShotType.Projectile || shotType == ShotType.Hitscan)
        {
            return MagAmmo > 0;
        }
        return false;
    }

    /// <summary>
    /// Returns a unit vector tilted from +Z by an angle r drawn uniformly from -max to max around a
    /// random azimuth t; cos²t·sin²r + sin²t·sin²r + cos²r = 1 keeps the length at 1. A negative r
    /// mirrors the tilt, so the deviation never exceeds maxSpreadRadians; 0.1 rad is about 5.7
    /// degrees.
    /// </summary>
    Vector3 GetRandomShotDirection(float maxSpreadRadians)
    {
        float t = UnityEngine.Random.value * Mathf.PI * 2;
        float u = -1 + UnityEngine.Random.value * 2;
        float maxRadius = maxSpreadRadians;
        float r = u * maxRadius;
        Vector3 vec = new Vector3( Mathf.Cos(t) * Mathf.Sin(r), Mathf.Sin(t) * Mathf.Sin(r), Mathf.Cos(r) );
        return vec;
    }

    public void InitializeAmmo()
    {
        // Fills the magazine and puts the rest of MaxAmmo in reserve: MaxAmmo 90 with 30 per
        // magazine gives 30 and 60. The floor at 0 covers a MaxAmmo smaller than the magazine.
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

    public bool HasFullAmmo
    {
        get
        {
            // Compares the reserve with MaxAmmo minus the magazine, so it is true whenever
            // magazine plus reserve equals MaxAmmo, however the rounds are split.
            return this.AmmoRemaining == Settings.MaxAmmo.GetValue() - MagAmmo;
        }
    }

    public void SetAmmo(int newAmmoAmount)
    {
        // Does nothing when the total already matches. Otherwise it fills the magazine first: 45
        // with 30 per magazine gives 30 and 15 in reserve, and 20 gives 20 and 0.
        if (newAmmoAmount == (AmmoRemaining + MagAmmo))
        {
            return;
        }
        this.MagAmmo = Mathf.Min(newAmmoAmount, Settings.RoundsPerMagazine.GetValue());
        this.AmmoRemaining = newAmmoAmount - MagAmmo;
    }

    /// <summary>
    /// Picks the nearest hostile, living Player. Colliders come from a sphere of twice the melee
    /// range centred half a range ahead of the camera. Anyone within AlwaysHitRange is taken
    /// outright; anyone else within range must lie under MaxMeleeAngle from the view, with no
    /// non-player obstacle in between. Returns null for non-melee weapons or when nobody qualifies.
    /// </summary>
    public Player GetMeleeTarget()
    {
        // do a quick basic check of type
        ShotType shotType = Settings.ShotType.GetValue();
        if (shotType != ShotType.Melee)
        {
            return null;
        }

        // get the position and velocity of the ray
        Vector3 ray = LocalPlayer.Instance.MainCamera.transform.position;
        Vector3 rayDir = LocalPlayer.Instance.MainCamera.transform.forward;

        // shortest distance of ray from a candidate player capsule
        float minDistSqr = 10000.0f;
        Player hitCandidate = null;

        // compute the max range
        float range = Settings.MeleeRange.GetValue();
        Collider[] colliders = Physics.OverlapSphere(ray + rayDir * (range * 0.5f), range * 2f);
        foreach (Collider collider in colliders)
        {
            Player player = collider.gameObject.GetComponent<Player>();
            if (player == null || player.IsDead || !player.IsHostile)
            {
                continue;
            }
            CapsuleCollider capsule = collider.GetComponent<Collider>() as CapsuleCollider;
            // Distance is measured from the camera to the capsule's world-space centre.
            Vector3 playerPos = capsule.transform.TransformPoint(capsule.center);

            Vector3 toPlayer = playerPos - ray;
            float magSqr = toPlayer.magnitude;
            toPlayer.Normalize();

            // 1) are they closer than any found use 
            if (magSqr > minDistSqr)
            {
                continue;
            }

            // 2) is their collider hit edge closer than the ray, (can't hit what you can't see)
            if (magSqr <= Settings.AlwaysHitRange.GetValue())
            {
                // it's in close range, auto hit for them. 
                minDistSqr = magSqr;
                hitCandidate = player;
            }
            else if (magSqr <= range)
            {
                // check if they are hiding behind walls, or not in view.
                float angle = Vector3.Angle(toPlayer, rayDir);

                if (angle < Settings.MaxMeleeAngle.GetValue())
                {
                    // is the player we potentailly hit obscured by some object? If so, don't claim a hit.
                    RaycastHit hit;
                    // Treats the candidate as hidden when the ray toward it first hits anything
                    // that is not a player capsule; hitting any player's capsule first does not
                    // count as a block.
                    if (Physics.Raycast(ray, toPlayer, out hit, magSqr) && (!(hit.collider is CapsuleCollider) || hit.collider.gameObject.GetComponent<Player>() == null))
                    {
                        continue;
                    }

                    minDistSqr = magSqr;
                    hitCandidate = player;
                }
            }
        }

        // now return the player hit in melee, and modify hit positions.
        return hitCandidate;
    }

    public void Reload()
    {
        // If the weapons reload is one shell at a time
        int roundsPerMag = Settings.RoundsPerMagazine.GetValue();
        // PerShell moves one round per call from reserve until HasFullAmmo. Otherwise the magazine
        // goes back into reserve and is refilled: 3 in the magazine, 20 in reserve and 10 per
        // magazine give 23, then 10 and 13.
        if (BaseDefinition.ReloadType == ReloadType.PerShell)
        {
            if (HasFullAmmo)
            {
                return;
            }
            this.AmmoRemaining -= 1;
            this.MagAmmo += 1;
        }
        else
        {
            this.AmmoRemaining += this.MagAmmo;
            this.MagAmmo = Mathf.Min(roundsPerMag, AmmoRemaining);
            this.AmmoRemaining -= this.MagAmmo;
        }
    }

    public void UpdateTriggerMaterials() {
          // Re-collects the effect triggers in the hierarchy and tells each the current
          // visibility; Fire, FixedUpdate and IsVisible all iterate the list gathered here.
          WeaponEffectTriggers = GameObjectUtilities.GetComponentsOfInterfaceInChildren<IWeaponEffectTrigger>(this.gameObject);

        foreach (var trigger in WeaponEffectTriggers) {
          trigger.OnWeaponRebuilt(IsVisible);
        }
    }

    void FixedUpdate() {
      // On each physics step, passes ammo and reload state to every trigger; the triggers find
      // reload start and end by comparing steps.
      bool isReloading = !(LocalPlayer.Instance.PlayerAnimation.ReloadState == LocalPlayerAnimation.ReloadAnimState.NotReloading);
      var hasAmmo = this.MagAmmo > 0;
      foreach (var trigger in WeaponEffectTriggers) {
        trigger.OnUpdate(hasAmmo, isReloading);
      }
    }

    public int TotalAmmo {
      get {
        return AmmoRemaining + MagAmmo;
      }
    }
}
