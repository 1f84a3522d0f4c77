/*
 * Drives the locally controlled first-person player. Each frame it turns input into weapon
 * switching, reloading, zooming, firing and reticle hover, and it keeps health, armor, ammo and
 * death state in step with the game server. Update refreshes the HUD every frame and calls
 * ProcessPlayerInput while the player is alive, Idle and allowed FPS input. ClientTickUpdate sends
 * position, look direction and state flags, plus any requests that Pwn, CancelPwn,
 * SendUpdatedLoadout and Respawn have queued in one-shot flags. ProcessUpdateLocalPlayerActions
 * applies the server's replies in message order, and SetWeaponLoadout and SetDeadState carry most
 * of the resulting state changes.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;
using MadGoat_SSAA;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using ClientPlayerToServer = Twitch.DataContracts.GameServer.ClientPlayerToServer;

[AddComponentMenu("Valvafen/Server Objects/Players/Local Player")]
public partial class LocalPlayer : MonoBehaviour
{
    #region Member Variables

    /// <summary>
    /// Cached in Awake. It selects the arms camera animations for each equipped weapon by tag and
    /// plays or stops the "Die" state on death and respawn.
    /// </summary>
    private CameraAnimation cameraAnimation;

    /// <summary>
    /// Last camera forward direction sent to the server. It is refreshed only while the player is
    /// neither Dead nor Pwning and a main camera exists, so during those states the server keeps
    /// receiving the direction from just before them.
    /// </summary>
    private Vector3 lastValidLookAt;
    /// <summary>
    /// Flags from the most recent client tick. EvaluateGameStateCondition reads the movement, zoom,
    /// attack and similar conditions from this snapshot instead of the live motor, so those
    /// conditions trail the real state by up to one tick.
    /// </summary>
    private PlayerFlags currentPlayerFlags;
    /// <summary>
    /// Update processes input only in the Idle state. ClientTickUpdate leaves out the Turning flag
    /// while Pwning and freezes the sent look direction while Dead or Pwning.
    /// </summary>
    public PlayerStates PlayerState;
    
    #endregion

    #region Public Properties

    /// <summary>
    /// The id of this local player as determined by the game server.
    /// </summary>
    public int ServerId { get; private set; }

    /// <summary>
    /// The current health as determined by the game server.
    /// </summary>
    [field: SerializeField]
    public int Health { get; private set; }

    /// <summary>
    /// The current max health as determined by the game server.
    /// </summary>
    [field: SerializeField]
    public int FullHealth { get; private set; }

    /// <summary>
    /// The current armor value as determined by the game server.
    /// </summary>
    public int Armor { get; private set; }

    /// <summary>
    /// The maximum armor rounded up to the next 100 as determined by the game server.
    /// </summary>
    public int FullArmor { get; private set; }

    /// <summary>
    /// Changed only through SetDeadState. While it is true, Update adds frame time to
    /// SecondsPlayerHasBeenDead and skips input.
    /// </summary>
    public bool IsDead { get; private set; }
    /// <summary>
    /// Set from the server's Killed action and reset to -1 when the server's Respawn action
    /// arrives.
    /// </summary>
    public int ObjectIdThatKilledMe { get; private set; }
    public string WeaponIdThatKilledMe { get; private set; }
    public DamageFlags DeathFlags { get; private set; }

    /// <summary>
    /// Grows by Time.deltaTime each dead frame and is zeroed on every living frame. Update compares
    /// it with SecondsTillPlayerRespawn plus PwnOvertime to decide when to request a forced
    /// respawn.
    /// </summary>
    public float SecondsPlayerHasBeenDead { get; private set; }
    public float SecondsTillPlayerRespawn { get; private set; }
    public bool HasKilled { get; private set; }

    /// <summary>
    /// Cleared by CheckArmsAndHands once the arms and hands bundles have been combined into the
    /// character mesh.
    /// </summary>
    public bool IsLoading { get; private set; }

    /// <summary>
    /// One weapon per slot, and any slot may be null. GetWeaponInSlot and SetWeaponInSlot map
    /// WeaponSlots values onto these five properties.
    /// </summary>
    public WeaponScript PrimaryWeapon       { get; private set; }
    public WeaponScript SecondaryWeapon     { get; private set; }
    public WeaponScript MeleeWeapon         { get; private set; }
    public WeaponScript GrenadeWeapon       { get; private set; }
    public WeaponScript SpecialWeapon       { get; private set; }

    /// <summary>
    /// Slot whose weapon is EquippedWeapon. Besides SetEquippedWeapon, BindToServerObject sets it
    /// directly. ClientTickUpdate compares it with the last slot sent to decide whether to emit a
    /// ChangeWeapon action.
    /// </summary>
    public WeaponSlots    CurrentWeaponSlot { get; private set; }
    
    public LocalPlayerInput InputController { get { return inputController; } }

    /// <summary>
    /// Runs from 0 at the default FOV to 1 at the weapon's full zoom FOV and is computed near the
    /// end of ProcessPlayerInput. Example: default 90, zoom 45 and current 60 give (90 - 60) / (90
    /// - 45) ≈ 0.67.
    /// </summary>
    public float PercentZoomedIn { get; private set; }
    /// <summary>
    /// Tells whether aiming down sights should be active this frame. The blockers are checked
    /// first: no weapon, a weapon that cannot ADS, sprinting, equipping, being knocked out of zoom,
    /// or reloading. Any of them wins over held aim input or an active zoom toggle, and the toggle
    /// counts only when the profile's ZoomToggle setting is on.
    /// </summary>
    public bool IsZoomInActive
    {
        get
        {
            if (EquippedWeapon == null)                         { return false;                                                                                     }
            if (!EquippedWeapon.Settings.CanGoADS.GetValue())   { return false;                                                                                     }
            if (characterMotor.IsSprinting)                     { return false;                                                                                     }
            if (PlayerAnimation.IsEquipping)                    { return false;                                                                                     }
            // Held aim does not clear damagedOutOfZoom. It is cleared when an aim press turns the
            // zoom toggle on at the default FOV, on death, or through the script accessor.
            if (damagedOutOfZoom || PlayerAnimation.ReloadState != LocalPlayerAnimation.ReloadAnimState.NotReloading)   { return false;                                                                }
            if (InputController.AimHeld)                        { return true;                                                                                      }
            if (IsZoomToggleActive && ProfileManager.Profile.Settings.ZoomToggle)               { return true;                                                  }
            return false;
        } 
    }

    /// <summary>
    /// The camera FOV settings that you should use when the player is not zoomed in or sprinting/
    /// </summary>
    public float CalculateDefaultMainCameraFOV()
    {
        // Profile FOV scaled by the augmented CameraFOVMultiplier, for example 90 × 1.1 = 99.
        return ProfileManager.Profile.Settings.FOV * Settings.CameraFOVMultiplier.GetValue();
    }

    /// <summary>
    /// The gun camera starts from the global game setting instead of the profile FOV, scaled by the
    /// same augmented multiplier as the main camera.
    /// </summary>
    public float CalculateDefaultGunCameraFOV()
    {
        return GlobalGameData.Data.GameSettings.Player.GunCameraFOV *  Settings.CameraFOVMultiplier.GetValue();
    }
    
    /// <summary>
    /// This is the weapon that's currently visible to the player.
    /// It's more or less a shortcut.
    /// </summary>
    public WeaponScript EquippedWeapon { get { return GetWeaponInSlot(CurrentWeaponSlot); } }

    /// <summary>
    /// Returns null for an empty slot and for any WeaponSlots value outside the five handled cases.
    /// </summary>
    public WeaponScript GetWeaponInSlot(WeaponSlots slot)
    {
        switch (slot)
        {
            case WeaponSlots.Primary  : return PrimaryWeapon;
            case WeaponSlots.Secondary: return SecondaryWeapon;
            case WeaponSlots.Melee    : return MeleeWeapon;
            case WeaponSlots.Grenade  : return GrenadeWeapon;
            case WeaponSlots.Special  : return SpecialWeapon;
        }

        return null;
    }
    
    /// <summary>
    /// Created in BindToServerObject and registered as the minimap's center target. Update copies
    /// the position and a signed heading into it every frame.
    /// </summary>
    public MinimapManager.MinimapTarget MinimapTgt { get; private set; }

    /// <summary>
    /// Remote players gathered by Pwn. ClientTickUpdate sends their server ids with the PlayPwn
    /// request and then empties the list.
    /// </summary>
    public List<RemotePlayer> GetPlayersBeeingPwndList { get { return playersBeingPwnd; } }

    /// <summary>
    /// One-shot flag: while it is set, the next Update activates the effect set named by
    /// PostProcessSetName and clears the flag.
    /// </summary>
    public bool ApplyPostProcessSet { get; private set; }

    public string PostProcessSetName { get; private set; }

    /// <summary>
    /// Set by the zoom-in branch of ProcessPlayerInput. It is sent to the server as the Zooming
    /// flag and drives the scope overlay. Equipping, damage above the scope threshold, a starting
    /// pwn and the zoom-out branch clear it.
    /// </summary>
    public bool IsZooming { get; private set; }

    public SkinnedMeshRenderer CharacterMesh { get; private set; }
    public int FixedUpdatesSinceLastMovingPlatformUpdate { get; set; }
    public Vector3 MovingPlatformVelocity { get; set; }

    /// <summary>
    /// Created in Awake with this player as owner. Its active buffs are one source of augments in
    /// CollectPlayerAugments.
    /// </summary>
    public PlayerBuffsManager Buffs { get; private set; }

    #endregion

    #region Script Commands

    /// <summary>
    /// Accessors grouped under script commands. They expose the private damage overlay, the zoom
    /// flags and the resting camera position.
    /// </summary>
    public DamageOverlay Ai_DamageEffect { get { return DamageEffect; } }
    public bool Ai_damageOutOfZoom { get { return damagedOutOfZoom; } set { damagedOutOfZoom = value; } }
    public bool Ai_IsZooming { set { IsZooming = value; } }
    public Vector3 Ai_defaultCameraPos { get { return defaultCameraPos; } }

    #endregion

    /// <summary>
    /// Setting a new value switches the GameObject, the character mesh, this component's updates,
    /// the collider, the equipped weapon and the main camera together. The early-out on an
    /// unchanged value keeps repeated sets from redoing that work. Weapons in other slots keep
    /// their own visibility.
    /// </summary>
    public bool IsVisible
    {
        get { return isVisible; }
        set
        {
            if (isVisible != value)
            {
                isVisible = value;
                gameObject.SetActive(value);
                CharacterMesh.enabled = isVisible;
                enabled = isVisible;
                GetComponent<Collider>().enabled = isVisible;
                if (EquippedWeapon != null)
                {
                    EquippedWeapon.IsVisible = isVisible;
                }
                MainCamera.enabled = isVisible;
            }
        }
    }

    public bool IsTerminator { get { return Buffs.HasBuff(301); } }

    #region Awake/Start/OnDestroy

    /// <summary>
    /// Registers this component as the shared Instance and creates the buff manager. It builds the
    /// augmented settings, which gather augments through CollectPlayerAugments and test conditions
    /// through EvaluateGameStateCondition. It also caches sibling components, spawns the
    /// buff-effects child and applies the saved supersampling level.
    /// </summary>
    void Awake()
    {
        Instance = this;
        playerGameObject = gameObject;
        Buffs = new PlayerBuffsManager(this);
        Settings = new AugmentedPlayerSettings(this.CollectPlayerAugments, this.EvaluateGameStateCondition);
        Settings.ResetAugmentCache();
        // Each named layer becomes one bit; for example, layer 8 is 1 << 8 = 256. Inverting the
        // collected bits below produces a mask that matches every layer except these three, and
        // the reticle raycast in ProcessPlayerInput uses it.
        layerMask = 1 << LayerMask.NameToLayer("Weapon");
        layerMask |= 1 << LayerMask.NameToLayer("Hud");
        layerMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");

        // Flip it so the shoot ray cast hits everything but these layers
        layerMask = ~layerMask;

        mouseLook = playerGameObject.GetComponent<SimpleMouseLook>();
        cameraAnimation = GetComponent<CameraAnimation>();
        
        DamageEffect = playerGameObject.GetComponentInChildren<DamageOverlay>();
        CameraPostProcess = new LocalPlayerCameraPostProcess(this);

        // Mouse look starts from the rotation the transform already has.
        mouseLook.UpdateRotationsFromTransform();
		aimTweening = GetComponent<LocalPlayerAimTweening>();
        CharacterMesh = GetComponentInChildren<SkinnedMeshRenderer>();
        // A new AudioSource is added rather than an existing one looked up.
        audioSource = gameObject.AddComponent<AudioSource>();

        // Setup the buff effect behavior
        GameObject buffEffectsGO = (GameObject)Instantiate(ResourceBundle.Load("Prefabs/Server Objects/Players/PlayerBuffEffects"), Vector3.zero, new Quaternion(0, 0, 0, 1));
        // The effects child is parented at the player's origin so it follows the player. Init
        // gives the manager this player, whose materials it changes through ApplyMaterialEffect.
        buffEffectsGO.transform.parent        = transform;
        buffEffectsGO.transform.localPosition = default(Vector3);
        buffEffectManager = buffEffectsGO.GetComponent<PlayerBuffEffectManager>();
        buffEffectManager.Init(this);

        // The saved level defaults to 0 when the preference is missing. GameOptionsManager
        // converts it before it is applied to the supersampling component found in the scene.
        ssaaLevel = FindObjectOfType<MadGoatSSAA>();
        ssaaLevel.SetAsSSAA(GameOptionsManager.SetSSAAQualityLevel(ClientPrefs.GetInt("GameSettings.SSAALevel", 0)));
    }

    /// <summary>
    /// Records the main camera's resting local position, which Update restores every frame, and
    /// queues the loadout and round-start analytics. It calls into PrimaryWeapon and
    /// SecondaryWeapon, so both slots need weapons by the time Start runs.
    /// </summary>
    void Start()
    {
        defaultCameraPos = MainCamera.transform.localPosition;

        BetaAnalytics.Instance.PrepairAnalyticsData("player_loadout", string.Empty);
        BetaAnalytics.Instance.PrepairAnalyticsData("player_starts_round", GameSession.Instance.ServerTimeInMS.ToString());

        PrimaryWeapon.SetupClipReset();
        SecondaryWeapon.SetupClipReset();
    }

    public void OnDestroy()
    {
    }

    #endregion

    #region Updates

    /// <summary>
    /// Per-frame work, in order: it applies a pending post-process set and pushes health, armor,
    /// ammo and grenade counts to the HUD. It then advances the death timer or processes input,
    /// pins the cameras to their resting position and updates the minimap. Last, it plays
    /// hit-feedback sounds for damage dealt since the previous frame.
    /// </summary>
    public void Update()
    {
        if (ApplyPostProcessSet)
        {
            Debug.Log("Applying effect set: " + PostProcessSetName);
            CameraPostProcess.SetActiveEffects(PostProcessSetName);
            ApplyPostProcessSet = false;
        }

        // Runs every frame, after any newly requested effect set has been activated above.
        CameraPostProcess.Update();

        // HUD Updates
        SessionUIRoot.Instance.HUD.SetHealth(this.Health, FullHealth, false);
        SessionUIRoot.Instance.HUD.SetArmor(Armor, FullArmor, false);

        if (EquippedWeapon != null)
        {
            SessionUIRoot.Instance.HUD.SetAmmo(EquippedWeapon.MagAmmo, EquippedWeapon.AmmoRemaining, EquippedWeapon.Settings.RoundsPerMagazine.GetValue(), false);
        }

        if (GrenadeWeapon != null)
        {
            SessionUIRoot.Instance.HUD.SetGrenadeType(GrenadeWeapon.Settings.GrenadeType.GetValue());
            SessionUIRoot.Instance.HUD.SetGrenades(GrenadeWeapon.MagAmmo, GrenadeWeapon.Settings.MaxAmmo.GetValue());
        }

        if (IsDead)
        {
            SecondsPlayerHasBeenDead += (Time.deltaTime);
            
            if (GameSession.Instance != null && GameSession.Instance.ForceRespawn && !requestRespawn)
            { 
                // A forced respawn is requested once the respawn delay plus any pwn overtime has
                // passed. Example: a 5 s delay, 1.5 s overtime and 6.6 s dead give 5 + 1.5 - 6.6 =
                // -0.1, so RespawnRequested is called. Frames where requestRespawn is already set
                // skip the check.
                float secondsUntilCanRespawn = SecondsTillPlayerRespawn + PwnOvertime - SecondsPlayerHasBeenDead;

                if (secondsUntilCanRespawn <= 0)
                {
                    GameSession.Instance.RespawnRequested();
                }
            }
        }
        else
        {
            // Reset on every living frame so the count starts from zero at the next death.
            SecondsPlayerHasBeenDead = 0;

            if (PlayerState == PlayerStates.Idle && SessionUIRoot.AllowFPSInput)
            {
                ProcessPlayerInput();
            }
            else
            {
                // While input is blocked, the reticle is hidden and sprinting is cancelled, so the
                // player does not keep running or show a crosshair outside the Idle state.
                if (EquippedWeapon != null)
                {
                    EquippedWeapon.Reticle.IsVisible = false;
                }
                characterMotor.IsSprinting = false;
            }

            // The aim-tween offset is copied into mouse look as an extra angle on every living
            // frame, even when input is blocked.
            mouseLook.AdditionalOffsetX = aimTweening.CurrentOffset.x;
            mouseLook.AdditionalOffsetY = aimTweening.CurrentOffset.y;
        }

        // The main camera is pinned only while the third-person viewer is off, which leaves that
        // viewer free to move it. The gun camera is pinned every frame.
        if (!ThirdPersonViewer.enabled)
        {
            MainCamera.transform.localPosition = defaultCameraPos;
        }
        GunCamera.transform.localPosition = defaultCameraPos;
        if (MinimapTgt != null)
        {
            MinimapTgt.position = transform.position;
            // Vector3.Angle is unsigned (0 to 180 degrees), so the sign comes from the dot product
            // with world right. Facing west gives angle 90 and dot -1, so the stored rotation is
            // -90.
            var angle = Vector3.Angle(Vector3.forward, transform.forward);
            var dot = Vector3.Dot(Vector3.right, transform.forward);
            if (dot < 0)
                angle *= -1;
            MinimapTgt.rotation = angle;
        }


        // One sound per hit region plays when that region took damage since the last frame. No hit
        // sounds play while a melee weapon or no weapon is equipped.
        if (EquippedWeapon != null &&
            EquippedWeapon.Settings != null)
        {
            var shotType = EquippedWeapon.Settings.ShotType.GetValue();
            if (EquippedWeapon != null &&
                shotType != ShotType.Melee)
            {
                if(totalHeadDamageInflicted > 0)
                {
                    WorldAudioManager.Instance.PlayAudio(OpponentHeadshotHitSoundClip, WorldAudioManager.AudioSourceType.ImpactFeedback, transform);
                }
                if(totalNutsDamageInflicted > 0)
                {
                    WorldAudioManager.Instance.PlayAudio(OpponentNutshotHitSoundClip, WorldAudioManager.AudioSourceType.ImpactFeedback, transform);
                }
                if (totalBodyDamageInflicted > 0)
                {
                    WorldAudioManager.Instance.PlayAudio(OpponentBodyshotHitSoundClip, WorldAudioManager.AudioSourceType.ImpactFeedback, transform);
                }
                if (totalBackDamageInflicted > 0)
                {
                    WorldAudioManager.Instance.PlayAudio(OpponentBackstabHitSoundClip, WorldAudioManager.AudioSourceType.ImpactFeedback, transform);
                }
                
            }
            
            
        }
        // The accumulators are cleared even when nothing played, so damage dealt while holding
        // melee never produces a late sound after switching weapons.
        totalBodyDamageInflicted = 0;
        totalHeadDamageInflicted = 0;
        totalNutsDamageInflicted = 0;
        totalBackDamageInflicted = 0;
        lethalDamageInflicted = false;
    }

    /// <summary>
    /// This handles the player's input.  It does not handle updating game data with the server, it
    /// only updates the values stored in player instance.
    /// </summary>
    void ProcessPlayerInput()
    {
        // Input is polled once, so every request read below reflects the same frame.
        InputController.Update();

        // Check for weapon change
        WeaponSlots? requestedWeaponSlot = InputController.RequestedWeaponSlot;
        // A requested slot is ignored when it holds no weapon. After a switch, the clip positions
        // of both primary and secondary are reset.
        if (requestedWeaponSlot.HasValue &&
            GetWeaponInSlot(requestedWeaponSlot.Value) != null)
        {
            SetEquippedWeapon(requestedWeaponSlot.Value);
            PrimaryWeapon.ResetWeaponClipPos();
            SecondaryWeapon.ResetWeaponClipPos();
        }

        // Everything below works on the equipped weapon.
        if (EquippedWeapon == null)
        {
            return;
        }

        // If ReloadRequested or They have ammo in the bank and the clip is empty
        bool magempty = EquippedWeapon.MagAmmo == 0;
        bool hasammo = EquippedWeapon.AmmoRemaining > 0;
        bool isFiring = PlayerAnimation.IsFiring;

        // A reload starts on request, or automatically when the magazine is empty, spare ammo
        // remains and no fire animation is playing. It goes ahead only if no reload or throw is
        // already running and the weapon reports it can reload.
        if (InputController.ReloadRequested || (magempty && hasammo && !isFiring))
        {
            bool isReloading = PlayerAnimation.ReloadState != LocalPlayerAnimation.ReloadAnimState.NotReloading;
            bool canReload = EquippedWeapon.CanReload();
            bool isThrowing = PlayerAnimation.IsThrowing;
            
            if (!isReloading && canReload && !isThrowing)
            {
                // roundsToLoad is the smaller of the spare ammo and the space left in the
                // magazine. A 30-round magazine holding 12 with 100 spare gives min(100, 18) = 18.
                // Per-shell weapons animate 18 inserts, and other weapons play one reload.
                int roundsToLoad = Mathf.Min(EquippedWeapon.AmmoRemaining, EquippedWeapon.Settings.RoundsPerMagazine.GetValue() - EquippedWeapon.MagAmmo);
                EquippedWeapon.IsVisible = true;
                int weaponReloadCount = EquippedWeapon.BaseDefinition.ReloadType == ReloadType.PerShell ? roundsToLoad : 1;
                PlayerAnimation.DoReload(weaponReloadCount);
            }
        }
        
        // Zooming - if ADS FOV != default player FOV, and additionaly store what our % zoom level is for the scope overlay
        float defaultMainCameraFOV = this.CalculateDefaultMainCameraFOV();
        float defaultGunCameraFOV = this.CalculateDefaultGunCameraFOV();
        float mainCameraFOV = MainCamera.fieldOfView;
        // The sprint FOV and its gap from default set the rate of both the sprint widening and the
        // recovery. A default of 90 with multiplier 1.2 gives 108, a gap of 18 degrees spread over
        // SprintFOVChangeSeconds.
        float sprintFOV = defaultMainCameraFOV * Settings.SprintFOVMultiplier.GetValue();
        float sprintFOVDiff = sprintFOV - defaultMainCameraFOV;
        // Target FOV at full zoom, for example 90 × 0.5 = 45.
        float zoomFOV = defaultMainCameraFOV * EquippedWeapon.Settings.ZoomFOVMultiplier.GetValue();              // Target zoom level
        float zoomSeconds = EquippedWeapon.Settings.ZoomSeconds.GetValue();

        // While sprinting from the default FOV or wider, the view widens toward the sprint FOV
        // without overshooting it. An 18-degree gap over 0.3 s at 60 fps gives 18 / 0.3 / 60 = 1
        // degree per frame. The gun camera stays at its default during the sprint.
        if (characterMotor.IsSprinting && mainCameraFOV >= defaultMainCameraFOV)
        {
            float fovIncreaseAmount = sprintFOV - mainCameraFOV;
            float fovAmountPerFrame = sprintFOVDiff / Settings.SprintFOVChangeSeconds.GetValue() * Time.deltaTime;
            mainCameraFOV += Mathf.Min(fovIncreaseAmount, fovAmountPerFrame);
            wasSprinting = true;

            GunCamera.fieldOfView = defaultGunCameraFOV;
        }
        else if (wasSprinting && mainCameraFOV > defaultMainCameraFOV)
        {
            // After sprinting stops, the view narrows back to default at the same rate.
            // wasSprinting stays set until a zoom-in clears it, so the next branch also keeps
            // using the sprint rate.
            float mainCamDecreaseAmount     = mainCameraFOV - defaultMainCameraFOV;
            float mainCamAmountPerFrame     = sprintFOVDiff / Settings.SprintFOVChangeSeconds.GetValue() * Time.deltaTime;
            mainCameraFOV                   -= Mathf.Min(mainCamDecreaseAmount, mainCamAmountPerFrame);
        }
        else if (!IsZooming)
        {
            // Recovering from zoom widens toward default at zoomFOV / 0.25 degrees per second,
            // which is 180 per second for a zoom FOV of 45. Scoped weapons recover four times
            // faster, and the sprint rate applies while wasSprinting is set. Taking the minimum
            // with the gap stops the change exactly at default; above default the negative gap
            // pulls the view straight back down.
            float fovIncreaseAmount = defaultMainCameraFOV - mainCameraFOV;
            float zoomTimePerFrame  = zoomFOV / 0.25f;
            float zoomAmountPerFrame = zoomTimePerFrame * Time.deltaTime;
            
            if (wasSprinting)
            {
                zoomAmountPerFrame = sprintFOVDiff / Settings.SprintFOVChangeSeconds.GetValue() * Time.deltaTime;
            }
            else if (EquippedWeapon.ScopeTexture != null)
            {
                zoomAmountPerFrame *= 4;
            }

            mainCameraFOV += Mathf.Min(fovIncreaseAmount, zoomAmountPerFrame);
            // The gun camera follows the main camera proportionally. A main FOV of 60 against a
            // default of 90 is 0.67, so a gun default of 60 becomes 40. This step is skipped while
            // wasSprinting is set.
            if (!wasSprinting)
            {
                float percentFromDefaultFOV = (mainCameraFOV / defaultMainCameraFOV);
                GunCamera.fieldOfView = defaultGunCameraFOV * percentFromDefaultFOV;
            }
        }

        // The primary/secondary toggle swaps weapons and ends this frame's input handling, so
        // zoom, firing and reticle work wait for the next frame. Any slot other than primary
        // switches to primary.
        if (InputController.TogglePrimarySecondaryRequested)
        {
            if (CurrentWeaponSlot == WeaponSlots.Primary)       { SetEquippedWeapon(WeaponSlots.Secondary);     }
            else                                                { SetEquippedWeapon(WeaponSlots.Primary);       }
            return;
        }
        
        // Weapon slot cycling
        WeaponSlots changeTo = WeaponSlots.Primary;
        // A negative delta steps Primary to Secondary to Melee to Special, but only to Special if
        // it has ammo, otherwise back to Primary. From Special or Grenade it falls to the initial
        // Primary. A positive delta steps Secondary to Primary, Special to Secondary, and Melee to
        // Special if a special weapon exists, otherwise to Secondary. Any other slot goes to
        // Melee.
        float cycleWeaponDelta = InputController.CycleWeaponDelta;
        if (cycleWeaponDelta != 0)
        {
            if (cycleWeaponDelta < 0)
            {
                if (CurrentWeaponSlot == WeaponSlots.Primary)          
                    changeTo = WeaponSlots.Secondary;          
                else if (CurrentWeaponSlot == WeaponSlots.Secondary)   
                    changeTo = WeaponSlots.Melee;              
                else if (CurrentWeaponSlot == WeaponSlots.Melee)       
                {
                    if (GetWeaponInSlot(WeaponSlots.Special) != null && GetWeaponInSlot(WeaponSlots.Special).TotalAmmo > 0)
                        changeTo = WeaponSlots.Special;
                    else
                        changeTo = WeaponSlots.Primary;
                }
            }
            else
            {
                if (CurrentWeaponSlot == WeaponSlots.Secondary)        
                    changeTo = WeaponSlots.Primary;          
                else if (CurrentWeaponSlot == WeaponSlots.Special)     
                    changeTo = WeaponSlots.Secondary;          
                else if (CurrentWeaponSlot == WeaponSlots.Melee)       
                {
                    if (GetWeaponInSlot(WeaponSlots.Special) != null)
                        changeTo = WeaponSlots.Special;
                    else
                        changeTo = WeaponSlots.Secondary;
                }
                else
                    changeTo = WeaponSlots.Melee;
            }
            
            SetEquippedWeapon(changeTo);
        }

        if (InputController.GrenadeThrowRequested)
        {
            InputController.GrenadeThrowRequested = false;
            
            // A throw needs a grenade in the magazine and at least 1 / ShotsPerSecond seconds
            // since the last toss; 0.5 shots per second means a 2 s gap. The request was already
            // consumed above, so a refused throw is not retried.
            if (GrenadeWeapon != null &&
                GrenadeWeapon.MagAmmo > 0 &&
                lastGrenadeTossTime < Time.time - 1 / GrenadeWeapon.Settings.ShotsPerSecond.GetValue())
            {
                lastGrenadeTossTime = Time.time;
                PlayerAnimation.DoThrow();
                LocSoundPack.Instance.ThrowGrenade.Play();
            }
        }

        // Weapon Melee stuff
        if (WeaponSlotAfterQuickMelee != null)
        {
            // A quick melee is pending. Once the attack-equip animation ends, the remembered slot
            // is equipped with a quick equip. The pending slot is cleared first because
            // SetEquippedWeapon only records the slot while it is set.
            if (!PlayerAnimation.IsAttackEquipping)
            {
                WeaponSlots wsToChangeTo = WeaponSlotAfterQuickMelee.Value;
                WeaponSlotAfterQuickMelee = null;
                SetEquippedWeapon(wsToChangeTo, EquipType.QuickEquip);
            }
        }
        else if (InputController.QuickMeleeRequested && !PlayerAnimation.IsEquipping)
        {
            // Quick melee from another weapon switches to melee with an attack equip, remembers
            // the old slot and stops this frame's input handling. With melee already out, the same
            // input fires it when no fire animation is running.
            if (CurrentWeaponSlot != WeaponSlots.Melee)
            {
                WeaponSlots oldWeaponSlot = CurrentWeaponSlot;
                SetEquippedWeapon(WeaponSlots.Melee, EquipType.AttackEquip);
                WeaponSlotAfterQuickMelee = oldWeaponSlot;
                return;
            }
            else if (!PlayerAnimation.IsFiring)
            {
                if (EquippedWeapon.CanFire())
                {
                    PlayerAnimation.DoFire();
                }
                return;
            }
        }
        
        // A shell-by-shell reload still counts as compatible with sprinting, so it does not block
        // the checks below.
        bool isReloadingShell = EquippedWeapon.BaseDefinition.ReloadType == ReloadType.PerShell && PlayerAnimation.ReloadState == LocalPlayerAnimation.ReloadAnimState.Reloading;
        // Sprint Logic (and stop sprinting on weapon attack and reload)
        bool canSprint = true;
        // canSprint also gates the aim toggle and firing further down. It is false while already
        // sprinting (unless holding melee), while equipping, in a sprint animation,
        // attack-equipping, throwing, or in any reload other than a per-shell one.
        canSprint &= (!characterMotor.IsSprinting || EquippedWeapon.AssignedSlot == WeaponSlots.Melee);
        canSprint &= !PlayerAnimation.IsEquipping;
        canSprint &= !PlayerAnimation.IsSprinting;
        canSprint &= !PlayerAnimation.IsAttackEquipping;
        canSprint &= !PlayerAnimation.IsThrowing;
        canSprint &= (PlayerAnimation.ReloadState == LocalPlayerAnimation.ReloadAnimState.NotReloading || isReloadingShell);

        // An aim press turns an active zoom toggle off. Otherwise it turns the toggle on only when
        // the camera sits exactly at the default FOV, which also clears the damage knock-out. A
        // press during a FOV transition does nothing.
        if (canSprint && InputController.AimRequested)
        {
            // Toggle zoom is on
            if (IsZoomToggleActive)
            {
                IsZoomToggleActive = false;
            }
            // Toggle zoom is activated
            else if (mainCameraFOV == defaultMainCameraFOV)
            {
                damagedOutOfZoom = false;
                IsZoomToggleActive = true;
            }
        }

        if (IsZoomInActive)
        {
            wasSprinting = false;
            IsZooming = true;

            // The view narrows toward zoomFOV at zoomFOV / ZoomSeconds degrees per second without
            // passing it. A zoom FOV of 45 over 0.2 s is 225 degrees per second, about 3.75 per
            // frame at 60 fps. If the FOV is already below zoomFOV, the negative gap raises it
            // back.
            float zoomDecreaseAmount = mainCameraFOV - zoomFOV;
            float zoomRatePerSecond = zoomFOV / zoomSeconds;
            float zoomAmountPerFrame = zoomRatePerSecond * Time.deltaTime;
            mainCameraFOV -= Mathf.Min(zoomDecreaseAmount, zoomAmountPerFrame);
            float percentFromDefaultFOV = (mainCameraFOV / defaultMainCameraFOV);
            GunCamera.fieldOfView = defaultGunCameraFOV * percentFromDefaultFOV;

            // Alert object to scope in - Be it audio variations or visual changes
            if (EquippedWeapon.ScopeTexture != null && EquippedWeapon.IsVisible)
            {
                // Scoped weapons hide the weapon model and arms once the weapon is visible.
                // Because the weapon is then hidden, this block and its scope-in sound run only on
                // the first zoomed frame.
                if (EquippedWeapon.scopeInClip != null)
                        WorldAudioManager.Instance.PlayAudio(EquippedWeapon.scopeInClip, WorldAudioManager.AudioSourceType.Scope, transform);

                EquippedWeapon.IsVisible = false;
                CharacterMesh.enabled = false;
            }
        }
        else
        {
            // A hidden character mesh means a scope was in use, so the scope-out sound plays. The
            // mesh and weapon reappear only if IsZooming was set, and then the zoom state and
            // toggle are cleared.
            if (!CharacterMesh.enabled && EquippedWeapon.scopeOutClip != null)
            {
                WorldAudioManager.Instance.PlayAudio(EquippedWeapon.scopeOutClip, WorldAudioManager.AudioSourceType.Scope, transform);
            }

            if (IsZooming)
            {
                CharacterMesh.enabled = true;
                EquippedWeapon.IsVisible = true;
            }

            IsZooming = false;
            IsZoomToggleActive = false;
        }
        // Set to zero at or above the default FOV, so sprint widening never reads as negative
        // zoom.
        if (mainCameraFOV < defaultMainCameraFOV)
        {
            PercentZoomedIn = (defaultMainCameraFOV - mainCameraFOV) / (defaultMainCameraFOV - zoomFOV);
        }
        else
        {
            PercentZoomedIn = 0;
        }

        // Firing logic
        if (canSprint)
        {
            // A press latches FireButtonPressed for 0.08 s, so a tap that lands while the fire
            // animation is still playing can fire once it ends. Sprinting clears the latch.
            if (InputController.FireRequested)
            {
                FireButtonPressed = true;
                FireTimer = 0.08f;
            }

            FireTimer = FireTimer - Time.deltaTime;
            if (FireTimer <= 0 || characterMotor.IsSprinting)
            {
                FireButtonPressed = false;
                FireTimer = 0;
            }

            // Semi-automatic weapons fire only from the latch, and automatic weapons also fire
            // while the button is held. No new shot starts while a fire animation is playing.
            bool actuallyFireWeapon = FireButtonPressed || 
                                      (InputController.FireHeld && 
                                      EquippedWeapon.Settings.IsAutomatic.GetValue() == true);

            bool actuallyFireWeapon2 = actuallyFireWeapon;
            actuallyFireWeapon2 &= !PlayerAnimation.IsFiring;

            if (actuallyFireWeapon2)
            {
                // The fire animation and recoil kick start here. The shot itself happens when the
                // animation raises its Fire event, which HandleAnimationEventTriggered handles.
                // The empty click plays only on a fresh press with no spare ammo.
                if (EquippedWeapon.CanFire())
                {
                    PlayerAnimation.DoFire();
                    aimTweening.ApplyWeaponRecoilKick(EquippedWeapon, IsZooming);
                }
                else if (EquippedWeapon.AmmoRemaining == 0 && EquippedWeapon.WeaponFx.outOfAmmoFireSoundClip != null && FireButtonPressed)
                {
                    WorldAudioManager.Instance.PlayAudio(EquippedWeapon.WeaponFx.outOfAmmoFireSoundClip, WorldAudioManager.AudioSourceType.Guns, transform.position);
                }
            }
        }
        
        // The computed FOV is written back only while the third-person viewer is off. Otherwise
        // this frame's FOV change is discarded.
        if (!ThirdPersonViewer.enabled)
        {
            MainCamera.fieldOfView = mainCameraFOV;
        }

        SessionUIRoot.Instance.HUD.SetScopeOverlay(IsZooming);

        // Hover is cleared every frame and set again only if the ray finds a hostile player in
        // range.
        EquippedWeapon.Reticle.IsHovering = false;

        // Shooting raycast to update reticle state based on target
        RaycastHit hitInfo;
        // Unbounded ray from the main camera, using the layer mask built in Awake.
        if (Physics.Raycast(
            MainCamera.transform.position,
            MainCamera.transform.forward,
            out hitInfo,
            float.PositiveInfinity,
            layerMask))
        {
            // We may have hit a child piece of an object
            // Navigate to the top of the object, and call Targeted on its IShootableController
            Transform currentHit = hitInfo.transform;
            // The loop walks from the hit transform up through its parents and notifies every
            // IShootableObject at each level, so a hit on a child collider still reaches
            // controllers on its ancestors.
            while (currentHit != null)
            {
                IShootableObject[] controllers = currentHit.gameObject.GetComponentsOfInterface<IShootableObject>();

                for (int i = 0; i < controllers.Length; i++)
                {
                    controllers[i].Targeted();
                }

                // Show attack if player
                Player player = currentHit.gameObject.GetComponent<Player>();
                // The reticle hovers over a visible hostile player within melee range for melee
                // weapons, or within max range otherwise, and never while zoomed. Distance is
                // measured between the two players' positions, not to the hit point.
                if (player != null && player.IsHostile && player.IsVisible && !IsZooming)
                {
                    float distanceToHit = (transform.position - player.transform.position).magnitude;
                    bool fxIsMelee = EquippedWeapon.BaseDefinition.ShotType == ShotType.Melee;
                    float meleeRange = EquippedWeapon.Settings.MeleeRange.GetValue();
                    float maxRange = EquippedWeapon.Settings.MaxRange.GetValue();

                    if (distanceToHit < (fxIsMelee ? meleeRange : maxRange))
                    {
                        EquippedWeapon.Reticle.IsHovering = true;
                    }
                }

                currentHit = currentHit.transform.parent;
            }
        }
    }
    #endregion

    #region Client Tick

    /// <summary>
    /// Sends this player's state on every call and a batch of queued actions only when there is at
    /// least one. Each call counts as 0.05 s toward the ping countdown, so a ping update goes out
    /// every 5 / 0.05 = 100 calls.
    /// </summary>
    public void ClientTickUpdate()
    {
        SendClientPlayerState stateData = new SendClientPlayerState();
        stateData.Timestamp = GameSession.Instance.TimestampForMessagesToServer;
        stateData.Position = transform.position.ToTwitchVector();

        if (PlayerState != PlayerStates.Dead &&
            PlayerState != PlayerStates.Pwning &&
            Camera.main != null)
        {
            lastValidLookAt = Camera.main.transform.forward;
        }
        stateData.LookAt = lastValidLookAt.ToTwitchVector();

        // The flags are rebuilt from zero each tick from the motor and animation state. Turning is
        // set whenever the player is not pwning.
        if (characterMotor.IsCrouching) stateData.PlayerFlags |= PlayerFlags.Crouching;
        if (characterMotor.IsMoving) stateData.PlayerFlags |= PlayerFlags.Moving;
        if (characterMotor.IsSprinting) stateData.PlayerFlags |= PlayerFlags.Sprinting;
        if (characterMotor.IsJumping) stateData.PlayerFlags |= PlayerFlags.Jumping;
        if (IsZooming) stateData.PlayerFlags |= PlayerFlags.Zooming;
        if (PlayerState != PlayerStates.Pwning) stateData.PlayerFlags |= PlayerFlags.Turning;
        if (PlayerAnimation.IsFiring || PlayerAnimation.IsAttackEquipping) stateData.PlayerFlags |= PlayerFlags.Attacking;
        if (PlayerAnimation.ReloadState != LocalPlayerAnimation.ReloadAnimState.NotReloading) stateData.PlayerFlags |= PlayerFlags.Reloading;
        if (PlayerAnimation.IsThrowing) stateData.PlayerFlags |= PlayerFlags.Throwing;

        // Snapshot kept for EvaluateGameStateCondition.
        currentPlayerFlags = stateData.PlayerFlags;
        GameSession.Instance.Client.CallOperation(OpCode.SendClientPlayerState, stateData);

        SendClientPlayerActions actionsData = new SendClientPlayerActions();
        actionsData.Timestamp = GameSession.Instance.TimestampForMessagesToServer;

        secondsTillPingUpdate -= 0.05f;

        if (secondsTillPingUpdate <= 0)
        {
            // Submit Ping
            actionsData.Actions.Add(new ClientPlayerToServer.PingUpdate((ushort)GameSession.Instance.ServerPing));
            secondsTillPingUpdate = 5;
        }

        // Requests are one-shot: each flag is cleared as soon as its action is added. A request
        // made several times between two ticks is therefore sent once.
        if (requestChangeLoadout)
        {
            requestChangeLoadout = false;
            // The loadout ids are read from the profile when the tick sends them, not when the
            // request was made.
            actionsData.Actions.Add(new ClientPlayerToServer.ChangeWeaponLoadout(ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID,
                                                            ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID,
                                                            ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID,
                                                            ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID));
            BetaAnalytics.Instance.PrepairAnalyticsData("player_loadout", string.Empty);
        }


        // Slot changes are found by comparing with the last slot sent, so switching away and back
        // between two ticks sends nothing.
        if (lastTickWeaponSlot != CurrentWeaponSlot)
        {
            actionsData.Actions.Add(new ClientPlayerToServer.ChangeWeapon(CurrentWeaponSlot));
            lastTickWeaponSlot = CurrentWeaponSlot;
        }

        if (requestRespawn)
        {
            actionsData.Actions.Add(new ClientPlayerToServer.Respawn());
            requestRespawn = false;
        }

        // A nonzero id stored by a PositionSync action is acknowledged once; 0 means there is
        // nothing to acknowledge.
        if (positionSyncAck != 0)
        {
            actionsData.Actions.Add(new ClientPlayerToServer.PositionSyncAck(positionSyncAck));
            positionSyncAck = 0;
        }

        if (requestPwn)
        {
            // Sends the active pwn and the server ids of the gathered targets, then empties the
            // target list so the next pwn starts fresh.
            actionsData.Actions.Add(new ClientPlayerToServer.PlayPwn(ProfileManager.Profile.PWNs.Loadout.ActivePwn, playersBeingPwnd.Select(o => o.ServerId).ToList()));
            requestPwn = false;
            playersBeingPwnd.Clear();
            BetaAnalytics.Instance.PrepairAnalyticsData("player_pwns", ProfileManager.Profile.PWNs.Loadout.ActivePwn);
        }

        if (requestCancelPwn)
        {
            // Send cancel pwn
            actionsData.Actions.Add(new ClientPlayerToServer.CancelPwn());
            requestCancelPwn = false;
        }

        // Nothing is sent when no action was queued this tick.
        if (actionsData.Actions.Count > 0)
        {
            GameSession.Instance.Client.CallOperation(OpCode.SendClientPlayerActions, actionsData, true);
        }
    }

    #endregion

    #region Game Logic

    /// <summary>
    /// This is called from GameSession.ClientSyncStep1 when a new local player is being setup.
    /// It's the first place where we can correctly call methods on ProfileManager.
    /// </summary>
    public void BindToServerObject(CreatePlayerResponse playerData)
    {
        // Copies the server's identity, health, armor and team, then applies the initial buffs and
        // builds the weapons in the server's slots. After that it resets augment caches, resets
        // stamina, registers the minimap target and starts loading the arms and hands models.
        ServerId = playerData.PlayerId;
        Health = playerData.Health;
        FullHealth = playerData.FullHealth;
        Armor = playerData.Armor;
        // The armor cap is rounded up to the next 100, with a minimum of 1 so that zero armor
        // still gives 100: 0 gives 100, 100 gives 100 and 150 gives 200. Only this method sets
        // FullArmor.
        FullArmor = Mathf.CeilToInt(Mathf.Max(1, playerData.Armor) / 100f) * 100;
        // A copy of the current materials, kept so ResetMeshMaterials can restore them after buff
        // material swaps. CheckArmsAndHands replaces it once the arms and hands are combined.
        defaultMaterials = CharacterMesh.sharedMaterials.Clone() as Material[];
        Team = playerData.Team;

        foreach (ApplyPlayerBuff applyBuff in playerData.AppliedBuffs)
        {
            Buffs.ProcessApplyPlayerBuff(applyBuff, false);
        }

        // The slot is set before the loadout so that SetWeaponLoadout re-equips the server's
        // current slot when it holds a weapon.
        CurrentWeaponSlot = playerData.CurrentWeaponSlot;
        SetWeaponLoadout(playerData.WeaponLoadout);
        SetWeaponsAmmo(playerData.WeaponAmmo);
        // Augment caches are reset after the buffs and weapons exist, so the settings recompute
        // from the full set.
        RebuildAugmentCaches();

        // The stamina is calculated after the augments are built
        characterMotor.ResetStamina();
        OnTeamChanged();

        MinimapTgt = new MinimapManager.MinimapTarget();
        MinimapTgt.id = AccountName;
        MinimapManager.Instance.CenterTarget = MinimapTgt;

        // The arms and hands load asynchronously; the character mesh keeps its current parts until
        // both callbacks have arrived.
        ThirdPersonViewer.Init(ProfileManager.Profile.PWNs.Loadout.Slots);
        SetupArmsModel(ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Arms).Id,
                       ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Hands).Id);
    }

    #region Mesh Load

    public void SetupArmsModel(string armsId, string handsId)
    {
        // Two independent loads start here. Each callback stores its reference and calls
        // CheckArmsAndHands, which acts only when both are present, so arrival order does not
        // matter.
        AssetManager.LoadBundleIntoMemory(armsId, false, 100, null, HandleArmsAssetReady);
        AssetManager.LoadBundleIntoMemory(handsId, false, 100, null, HandleHandsAssetReady);
    }

    private void HandleArmsAssetReady(AssetReference assetReference)
    {
        armsAssetReference = assetReference;
        CheckArmsAndHands();
    }

    private void HandleHandsAssetReady(AssetReference assetReference)
    {
        handsAssetReference = assetReference;
        CheckArmsAndHands();
    }

    private void CheckArmsAndHands()
    {
        if (armsAssetReference == null || handsAssetReference == null)
        {
            return;
        }
        
        // The arms and hands prefabs are merged into the single CharacterMesh renderer.
        GameObject[] smrsToCombine = new GameObject[] { armsAssetReference.Prefab, handsAssetReference.Prefab };

        // Combine the skinning for all the child skinned mesh renderers to one skinned mesh renderer, and parent to the same bone structure
        MeshUtilities.CombineSkinnedRenderers(smrsToCombine, CharacterMesh, true, true);

        // Set the default materials on the body
        defaultMaterials = CharacterMesh.sharedMaterials.Clone() as Material[];

        IsLoading = false;

        // Buff material effects are applied again on top of the new default materials.
        buffEffectManager.UpdateMaterialEffects();

        // Both references are released and cleared, so a later SetupArmsModel waits for a fresh
        // pair.
        armsAssetReference.Destroy();
        handsAssetReference.Destroy();
        armsAssetReference = null;
        handsAssetReference = null;
    }

    #endregion
    
    #region Augments

    /// <summary>
    /// Callback for the augmented settings. It gathers augments from every weapon in a slot, from
    /// each skill slot in the profile loadout (an id of 0 marks an empty slot and is skipped) and
    /// from every active buff, keyed by stat hash.
    /// </summary>
    private void CollectPlayerAugments(AugmentCache augments)
    {
        if (PrimaryWeapon != null)  { PrimaryWeapon.GatherAugments(augments); }
        if (SecondaryWeapon != null){ SecondaryWeapon.GatherAugments(augments); }
        if (MeleeWeapon != null)    { MeleeWeapon.GatherAugments(augments); }
        if (GrenadeWeapon != null)  { GrenadeWeapon.GatherAugments(augments); }
        if (SpecialWeapon != null)  { SpecialWeapon.GatherAugments(augments); }

        for (int i = 0; i < ProfileManager.Profile.Skills.Loadout.Slots.Count; i++)
        {
            short skillId = ProfileManager.Profile.Skills.Loadout.Slots[i];
            if (skillId == 0) continue;
            SkillDefinition skillDefinition = GlobalGameData.Data.GetSkill(skillId);
            foreach (Augment augment in skillDefinition.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }

        foreach (var activeBuff in Buffs.ActiveBuffs)
        {
            BuffDefinition buffDef = GlobalGameData.Data.GetBuff(activeBuff.Key);
            foreach (Augment buffAugment in buffDef.Augments)
            {
                augments.Add(buffAugment.StatHash, buffAugment);
            }
        }
    }

    /// <summary>
    /// Answers augment conditions. Flag conditions read the snapshot from the last client tick,
    /// while the stamina, health, armor, slot and weapon conditions read live values. Percentages
    /// are truncated to int, so 73 of 150 health gives (int)48.67 = 48. Codes not listed evaluate
    /// to false.
    /// </summary>
    public bool EvaluateGameStateCondition(GameStateCondition condition)
    {
        switch (condition.Code)
        {
            case GameStateConditionCodes.Always                     : return true;
            case GameStateConditionCodes.MovingDirection            : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Moving      ) > 0);
            case GameStateConditionCodes.CrouchingDirection         : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Crouching   ) > 0);
            case GameStateConditionCodes.MidairDirection            : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Jumping    ) > 0);
            case GameStateConditionCodes.SprintingDirection         : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Sprinting   ) > 0);
            case GameStateConditionCodes.LookingAtDirection         : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Turning     ) > 0);
            case GameStateConditionCodes.ZoomingDirection           : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Zooming     ) > 0);
            case GameStateConditionCodes.ThrowingDirection          : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Throwing    ) > 0);
            case GameStateConditionCodes.ReloadingDirection         : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Reloading   ) > 0);
            case GameStateConditionCodes.AttackingDirection         : return condition.CompareValue((currentPlayerFlags & PlayerFlags.Attacking   ) > 0);
            case GameStateConditionCodes.CurrentStamina             : return condition.CompareValue((int)characterMotor.CurrentStamina);
            case GameStateConditionCodes.CurrentStaminaPercent      : return condition.CompareValue((int)(100.0f * characterMotor.CurrentStamina / Settings.StaminaMax.GetValue()));
            case GameStateConditionCodes.CurrentHealth              : return condition.CompareValue(Health);
            case GameStateConditionCodes.CurrentHealthPercent       : return condition.CompareValue((int)(100.0f * Health / FullHealth));
            case GameStateConditionCodes.CurrentArmor               : return condition.CompareValue(Armor);
            case GameStateConditionCodes.PrimarySlot                : return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Primary);
            case GameStateConditionCodes.SecondarySlot              : return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Secondary);
            case GameStateConditionCodes.MeleeSlot                  : return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Melee);
            case GameStateConditionCodes.GrenadeSlot                : return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Grenade);
            case GameStateConditionCodes.SpecialSlot                : return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Special);
            case GameStateConditionCodes.EquippedWeaponIsPistol     : return condition.CompareValue(EquippedWeapon.BaseDefinition.Category == WeaponCategory.Pistol);
            case GameStateConditionCodes.EquippedWeaponIsShotgun    : return condition.CompareValue(EquippedWeapon.BaseDefinition.Category == WeaponCategory.Shotgun);
            case GameStateConditionCodes.EquippedWeaponIsSniper     : return condition.CompareValue(EquippedWeapon.BaseDefinition.Category == WeaponCategory.Sniper);
            case GameStateConditionCodes.EquippedWeaponIsAr         : return condition.CompareValue(EquippedWeapon.BaseDefinition.Category == WeaponCategory.AR);
            case GameStateConditionCodes.EquippedWeaponIsSmg        : return condition.CompareValue(EquippedWeapon.BaseDefinition.Category == WeaponCategory.Smg);
            case GameStateConditionCodes.EquippedWeaponIsLmg        : return condition.CompareValue(EquippedWeapon.BaseDefinition.Category == WeaponCategory.Lmg);
            case GameStateConditionCodes.EquippedWeaponRemainingAmmo: return condition.CompareValue((EquippedWeapon.MagAmmo + EquippedWeapon.AmmoRemaining));
            default: return false;
        }
    }

    /// <summary>
    /// Destroys the augment caches for weapons and player. 
    /// Rebuilds when needed, or if this method is forced
    /// </summary>
    public void RebuildAugmentCaches()
    {
        // The player's settings and each weapon's settings keep separate caches, so all of them
        // are reset together whenever the weapons or buffs that feed them change.
        Settings.ResetAugmentCache();
        if (PrimaryWeapon != null)  { PrimaryWeapon.Settings.ResetAugmentCache(); }
        if (SecondaryWeapon != null){ SecondaryWeapon.Settings.ResetAugmentCache(); }
        if (MeleeWeapon != null)    { MeleeWeapon.Settings.ResetAugmentCache(); }
        if (GrenadeWeapon != null)  { GrenadeWeapon.Settings.ResetAugmentCache(); }
        if (SpecialWeapon != null)  { SpecialWeapon.Settings.ResetAugmentCache(); }
    }

    #endregion

    #region Weapon Handling

    /// <summary>
    /// Stores the weapon in the slot's property and tells the weapon which slot it occupies.
    /// Passing null empties the slot, and a slot value outside the five cases stores nothing.
    /// </summary>
    private void SetWeaponInSlot(WeaponSlots slot, WeaponScript weapon)
    {
        switch (slot)
        {
            case WeaponSlots.Primary     : PrimaryWeapon   = weapon; break;
            case WeaponSlots.Secondary   : SecondaryWeapon = weapon; break;
            case WeaponSlots.Melee       : MeleeWeapon     = weapon; break;
            case WeaponSlots.Grenade     : GrenadeWeapon   = weapon; break;
            case WeaponSlots.Special     : SpecialWeapon   = weapon; break;
        }

        if (weapon != null)
            weapon.AssignedSlot = slot;
    }

    /// <summary>
    /// Makes a slot match the server's weapon data. Null data or an empty weapon id unequips and
    /// destroys any weapon there, and data identical to the current weapon's leaves the slot
    /// unchanged. Otherwise the old weapon is destroyed and a new instance is parented to the right
    /// hand, initialised and left hidden. RunMemoryCleanupOnRespawn is set so the next Respawn
    /// unloads unused assets.
    /// </summary>
    public void SetPlayerWeaponDataInSlot(WeaponSlots slot, PlayerWeaponData playerWeaponData)
    {
        WeaponScript weapon = GetWeaponInSlot(slot);

        if (playerWeaponData == null || string.IsNullOrEmpty(playerWeaponData.WeaponID))
        {
            // No weapon id to set in slot. Destroy existing weapon
            if (weapon != null)
            {
                // The weapon is unequipped from the animation before it is destroyed, so the
                // animation no longer refers to it.
                PlayerAnimation.UnequipWeapon(weapon);
                DestroyImmediate(weapon.gameObject);
            }

            SetWeaponInSlot(slot, null);
            return;
        }
        
        // Do nothing if same
        bool setWeapon = weapon != null && weapon.WeaponFx.CurrentPlayerWeaponData.IsIdentical(playerWeaponData);
        if (setWeapon)
        {
            return;
        }

        RunMemoryCleanupOnRespawn = true;
        
        // Destroy existing weapon if any

        if (weapon != null)
        {
            PlayerAnimation.UnequipWeapon(weapon);
            DestroyImmediate(weapon.gameObject);
        }

        // Attempt to setup new weapon
        GameObject weaponGO = WeaponLazyLoader.GetNewWeaponInstanceGO(playerWeaponData.WeaponID);
        WeaponFx weaponFx = weaponGO.GetComponent<WeaponFx>();

        // The prefab's WeaponFx chooses the hand, and the instance is then snapped to that hand's
        // origin with unit scale.
        if (weaponFx.HoldInHand == WeaponFx.WeaponHeldIn.Right)
            weaponGO.transform.parent = RightWeaponTransform;
        else
            weaponGO.transform.parent = LeftWeaponTransform;

        weaponGO.transform.localPosition = Vector3.zero;
        weaponGO.transform.localRotation = Quaternion.identity;
        weaponGO.transform.localScale = Vector3.one;

        if (!weaponFx.CleanedRotations)
            weaponGO.transform.Rotate(new Vector3(90, 0, 0));   // Hack to fix my mistake in weapon prefab setup

        WeaponScript newWeaponScript = weaponGO.GetComponent<WeaponScript>();
        newWeaponScript.Init(playerWeaponData);
        // New weapons start hidden; SetEquippedWeapon decides which one is shown.
        newWeaponScript.IsVisible = false;

        SetWeaponInSlot(slot, newWeaponScript);
    }

    public void SetWeaponLoadout(PlayerWeaponLoadoutData weaponLoadout)
    {
        // The special weapon's id is remembered before the slots are replaced, so a newly granted
        // special weapon can be told apart from an unchanged one.
        string oldWeaponIDSpecial =   SpecialWeapon == null ? null : SpecialWeapon.Id;

        SetPlayerWeaponDataInSlot(WeaponSlots.Primary, weaponLoadout.PrimaryWeapon);
        SetPlayerWeaponDataInSlot(WeaponSlots.Secondary, weaponLoadout.SecondaryWeapon);
        SetPlayerWeaponDataInSlot(WeaponSlots.Melee, weaponLoadout.MeleeWeapon);
        SetPlayerWeaponDataInSlot(WeaponSlots.Grenade, weaponLoadout.GrenadeWeapon);
        SetPlayerWeaponDataInSlot(WeaponSlots.Special, weaponLoadout.SpecialWeapon);

        // Without this flag, SetEquippedWeapon would return early when a replaced weapon sits in
        // the already-equipped slot, leaving the new instance hidden.
        ForceReequip = true;
        // A special weapon whose id differs from before is equipped with a pickup sound. Otherwise
        // the current slot is kept if it still holds a weapon, else primary.
        if (SpecialWeapon != null && oldWeaponIDSpecial != SpecialWeapon.Id)
        {
            SetEquippedWeapon(WeaponSlots.Special);
            LocSoundPack.Instance.PickupSuperWeapon.Play();
        }
        else if (GetWeaponInSlot(CurrentWeaponSlot) != null)
            SetEquippedWeapon(CurrentWeaponSlot);
        else
            SetEquippedWeapon(WeaponSlots.Primary);

        buffEffectManager.UpdateMaterialEffects();
        PrimaryWeapon.SetupClipReset();
        SecondaryWeapon.SetupClipReset();
    }

    public void FireWeaponTimerReset()
    {
        // Drops any latched fire press, so a tap from before an equip cannot fire the new weapon.
        FireButtonPressed = false;
        FireTimer = 0;
    }

    public void ForceUpdateWeaponData()
    {
        // After every weapon refreshes its game data, SetEquippedWeapon is called for the current
        // slot, or primary if that slot is empty. The call returns early when that weapon is
        // already out and ForceReequip is not set.
        if (PrimaryWeapon != null)       { PrimaryWeapon.UpdateGameData(); }
        if (SecondaryWeapon != null)     { SecondaryWeapon.UpdateGameData(); }
        if (MeleeWeapon != null)         { MeleeWeapon.UpdateGameData(); }
        if (GrenadeWeapon != null)       { GrenadeWeapon.UpdateGameData(); }
        if (SpecialWeapon != null)       { SpecialWeapon.UpdateGameData();}

        if (GetWeaponInSlot(CurrentWeaponSlot) != null)
            SetEquippedWeapon(CurrentWeaponSlot);
        else
            SetEquippedWeapon(WeaponSlots.Primary);

        RebuildAugmentCaches();
    }

    public void SetWeaponsAmmo(PlayerWeaponAmmoData ammoData)
    {
        // Each slot takes its own entry from the server data; empty slots ignore theirs.
        if (PrimaryWeapon != null)      { PrimaryWeapon.SetAmmo(ammoData.PrimaryWeapon); }
        if (SecondaryWeapon != null)    { SecondaryWeapon.SetAmmo(ammoData.SecondaryWeapon); }
        if (MeleeWeapon != null)        { MeleeWeapon.SetAmmo(ammoData.MeleeWeapon); }
        if (SpecialWeapon != null)      { SpecialWeapon.SetAmmo(ammoData.SpecialWeapon); }
        if (GrenadeWeapon != null)      { GrenadeWeapon.SetAmmo(ammoData.GrenadeWeapon); }
    }

    public void SetEquippedWeapon(WeaponSlots slot, EquipType equipType = EquipType.Equip)
    {
        // While a quick melee is pending, a switch only changes where the player returns
        // afterwards. The melee weapon and its attack animation stay in place.
        if (WeaponSlotAfterQuickMelee != null)
        {
            // Set the slot we should be turning to after the quick melee animation; don't modify equipped weapon so we don't lose attack animation
            WeaponSlotAfterQuickMelee = slot;
            return;
        }

        // Equipping the weapon that is already out is skipped unless ForceReequip is set. The flag
        // is consumed by the first equip that gets past this check.
        if (EquippedWeapon != null && EquippedWeapon.AssignedSlot == slot && !ForceReequip)
        {
            return;
        }

        ForceReequip = false;

        if (EquippedWeapon != null)
        {
            EquippedWeapon.Reticle.IsVisible = false;
            EquippedWeapon.Reticle.Reset();
        }

        CurrentWeaponSlot = slot;
        FireWeaponTimerReset();
        IsZooming = false;
        IsZoomToggleActive = false;

        // Only the chosen slot's weapon ends up visible; every other weapon present is hidden.
        if (PrimaryWeapon != null)      { PrimaryWeapon.IsVisible   = (slot == WeaponSlots.Primary);    }
        if (SecondaryWeapon != null)    { SecondaryWeapon.IsVisible = (slot == WeaponSlots.Secondary);  }
        if (MeleeWeapon != null)        { MeleeWeapon.IsVisible     = (slot == WeaponSlots.Melee);      }
        if (SpecialWeapon != null)      { SpecialWeapon.IsVisible   = (slot == WeaponSlots.Special);    }
        if (GrenadeWeapon != null)      { GrenadeWeapon.IsVisible   = (slot == WeaponSlots.Grenade);    }

        // The mesh may still be hidden from scoping in.
        if (!CharacterMesh.enabled)
        {
            CharacterMesh.enabled = true;
        }

        // Camera animations are chosen by the weapon's arms tag with a leading underscore, so a
        // tag T selects those tagged "_T".
        cameraAnimation.SelectAnimationsByTag("_" + EquippedWeapon.ArmsAnimationTag.ToString());
        PlayerAnimation.EquipWeapon(EquippedWeapon);
        PlayerAnimation.DoEquip(equipType);

        EquippedWeapon.Reticle.ShowCrosshair(EquippedWeapon);
        SessionUIRoot.Instance.OnWeaponChange();
        SessionUIRoot.Instance.HUD.SetAmmo(EquippedWeapon.MagAmmo, EquippedWeapon.AmmoRemaining, EquippedWeapon.Settings.RoundsPerMagazine.GetValue(), true);
    }
    #endregion

    #region Game State Processing

    /// <summary>
    /// This handles updating the local player instance.
    /// </summary>
    public void ProcessUpdateLocalPlayerActions(UpdateLocalPlayerActions message)
    {
        // Damage from every DamageTaken action in this message is summed, so the scope knock-out
        // and screen effect at the end react to the message total once.
        int totalDamageTaken = 0;
        
        // Actions are applied in message order. The guards in Respawn and PlayPwn return from the
        // whole method, which skips any later actions in the message and the damage handling at
        // the end.
        foreach (ServerToLocalPlayer.ActionItem actionItem in message.Actions)
        {
            switch (actionItem.Code)
            {
                case ServerToLocalPlayer.ActionCodes.ChangeWeaponLoadout:
                    {
                        ServerToLocalPlayer.ChangeWeaponLoadout changeWeaponLoadout = actionItem as ServerToLocalPlayer.ChangeWeaponLoadout;
                        SetWeaponLoadout(changeWeaponLoadout.WeaponLoadout);
                    }
                    break;
                case ServerToLocalPlayer.ActionCodes.ChangeAvatarLoadout:
                    {
                        ServerToLocalPlayer.ChangeAvatarLoadout changeAvatarLoadout = actionItem as ServerToLocalPlayer.ChangeAvatarLoadout;

                        string materialPath = string.Empty;
                        // TeamSkin adds a "_blue" suffix to the arms, hands and third-person body
                        // asset ids.
                        if (changeAvatarLoadout.AvatarLoadout.TeamSkin)
                        {
                            materialPath = "_blue";
                        }

                        SetupArmsModel(changeAvatarLoadout.AvatarLoadout.Arm.ID + materialPath, changeAvatarLoadout.AvatarLoadout.Hand.ID + materialPath);
                        ThirdPersonViewer.UpdateBody(changeAvatarLoadout.AvatarLoadout, materialPath);
                    }
                    break;
                case ServerToLocalPlayer.ActionCodes.ChangeAmmo:
                    {
                        ServerToLocalPlayer.ChangeAmmo changeAmmo = actionItem as ServerToLocalPlayer.ChangeAmmo;
                        SetWeaponsAmmo(changeAmmo.WeaponAmmo);
                    }
                    break;
                case ServerToLocalPlayer.ActionCodes.ChangeHealthAndArmor:
                    {
                        ServerToLocalPlayer.ChangeHealthAndArmor changeHealthAndArmor = actionItem as ServerToLocalPlayer.ChangeHealthAndArmor;
                        // The diminished sound plays only when health drops below the threshold
                        // from at or above it and stays above zero. The replenished sound plays
                        // only when a living player climbs from below 100 to exactly 100.
                        if (Health >= HealthDiminishedThreshold && changeHealthAndArmor.Health < HealthDiminishedThreshold && changeHealthAndArmor.Health > 0)
                        {
                            LocSoundPack.Instance.HealthDiminshed.Play();
                        }
                        if (!IsDead && Health < 100 && changeHealthAndArmor.Health == 100)
                        {
                            LocSoundPack.Instance.HealthReplenished.Play();
                        }
                        
                        // Armor is updated here, but FullArmor keeps the cap computed in
                        // BindToServerObject.
                        Health = changeHealthAndArmor.Health;
                        Armor = changeHealthAndArmor.Armor;
                        FullHealth = changeHealthAndArmor.FullHealth;
                    }
                    break;
                case ServerToLocalPlayer.ActionCodes.PositionSync:
                    {
                        ServerToLocalPlayer.PositionSync positionSync = actionItem as ServerToLocalPlayer.PositionSync;
                        // The sync id is stored for ClientTickUpdate to acknowledge. The transform
                        // jumps to the server's position and look direction, and mouse look
                        // re-reads its angles so the next input continues from there.
                        positionSyncAck = positionSync.SyncId;

                        transform.position = positionSync.Position.ToUnityVector();
                        transform.rotation = Quaternion.LookRotation(positionSync.LookAt.ToUnityVector());
                        mouseLook.UpdateRotationsFromTransform();
                    }
                    break;
                case ServerToLocalPlayer.ActionCodes.Killed:
                    {
                        if (GameSession.Instance.GameplayState == GameplayStates.EndOfRound)
                        {
                            // Chances are we're dead in a practice arena where there is no auto futureRespawn and we just ran out of lives.
                            break;
                        }

                        ServerToLocalPlayer.Killed killed = actionItem as ServerToLocalPlayer.Killed;

                        if (!HasDied)
                        {
                            HasDied = true;
                        }

                        // The killer's id, the killing weapon and the damage flags are kept for
                        // the death view and HUD. The respawn delay feeds the forced-respawn check
                        // in Update.
                        ObjectIdThatKilledMe = killed.KillerID;
                        DeathFlags = killed.DamageFlags;
                        SecondsTillPlayerRespawn = killed.SecondsUntilRespawn;
                        WeaponIdThatKilledMe = killed.KillingWeaponID;
                        ThirdPersonViewer.KillerWeapon = killed.KillingWeaponID;
                        SessionUIRoot.Instance.HUD.SetScopeOverlay(false);

                        // SetDeadState ignores a second Killed action while the player is already
                        // dead.
                        SetDeadState(true);
                    }
                    break;
                case ServerToLocalPlayer.ActionCodes.Respawn:
                    {
                        if (GameSession.Instance.GameplayState != GameplayStates.Playing && GameSession.Instance.GameplayState != GameplayStates.WaitingToRespawn)
                        {
                            Debug.LogWarning("Local Player tried to respawn while the gamestate was not 'playing' or 'waiting to respawn' GameplayState is " + GameSession.Instance.GameplayState);
                            return;
                        }

                        // SetDeadState(false) runs first to restore first-person animation and
                        // leave the Die camera state. Primary is then equipped with SkipAnim,
                        // before the HUD receives the refreshed health, armor and ammo.
                        GameSession.Instance.OnRespawn();
                        ObjectIdThatKilledMe = -1;
                        SetDeadState(false);
                        SetEquippedWeapon(WeaponSlots.Primary, EquipType.SkipAnim);

                        ThirdPersonViewer.EndDeathCam();
                        PlayerState = PlayerStates.Alive;

                        SessionUIRoot.Instance.OnRespawn();
                        SessionUIRoot.Instance.HUD.SetHealth(Health, FullHealth, true);
                        SessionUIRoot.Instance.HUD.SetArmor(Armor, FullArmor, true);

                        if (EquippedWeapon != null)
                        {
                            SessionUIRoot.Instance.HUD.SetAmmo(EquippedWeapon.MagAmmo, EquippedWeapon.AmmoRemaining, EquippedWeapon.Settings.RoundsPerMagazine.GetValue(), true);
                        }
                    }
                    break;

                case ServerToLocalPlayer.ActionCodes.ApplyVelocity:
                    {
                        ServerToLocalPlayer.ApplyVelocity velocity = actionItem as ServerToLocalPlayer.ApplyVelocity;
                        Vector3 unityVelocity = velocity.Velocity.ToUnityVector();
                        characterMotor.SetVelocity(unityVelocity);
                    }
                    break;

                case ServerToLocalPlayer.ActionCodes.DamageTaken:
                    {
                        ServerToLocalPlayer.DamageTaken takenDamage               = actionItem as ServerToLocalPlayer.DamageTaken;
                        DamageFlags      damageFlags       = takenDamage.DamageFlags; 
                        int              damageAmount      = takenDamage.Amount; 
                        int              sourceObjectId    = takenDamage.SourceObjectId;

                        totalDamageTaken += damageAmount;

                        RemotePlayer sourceObj;
                        // TryGetValue leaves sourceObj null for an id not in the remote player
                        // list. Sounds then play at this player's position, and the damage
                        // indicator and slowdown are skipped.
                        GameSession.Instance.RemotePlayers.TryGetValue(sourceObjectId, out sourceObj);

                        // A headshot takes precedence over a nutshot; every other hit plays the
                        // body sound.
                        if ((damageFlags & DamageFlags.Headshot) > 0)
                        {
                            WorldAudioManager.Instance.PlayAudio(MyHeadshotSoundClip, WorldAudioManager.AudioSourceType.PlayerHit, sourceObj != null ? sourceObj.transform : transform);
                        }
                        else if ((damageFlags & DamageFlags.Nutshot) > 0)
                        {
                            WorldAudioManager.Instance.PlayAudio(MyNutshotSoundClip, WorldAudioManager.AudioSourceType.PlayerHit, sourceObj != null ? sourceObj.transform : transform);
                        }
                        else
                        {
                            WorldAudioManager.Instance.PlayAudio(MyBodyshotSoundClip, WorldAudioManager.AudioSourceType.PlayerHit, sourceObj != null ? sourceObj.transform : transform);
                        }

                        if (sourceObj != null)
                        {
                            DamageEffect.ShowDamageIndicator(sourceObj, damageAmount);
                            WeaponSlots attackerWeaponSlot = takenDamage.AttackerWeaponSlot;
                            RemotePlayerWeapon remotePlayerWeapon = sourceObj.GetWeaponInSlot(attackerWeaponSlot);

                            if (remotePlayerWeapon != null)
                            {
                                // The attacker's weapon in the reported slot sets how strongly and
                                // for how long this player is slowed.
                                float slowDownMultiplier = remotePlayerWeapon.Settings.DamageSlowdownMultiplier.GetValue();
                                float slowDownDuration = remotePlayerWeapon.Settings.DamageSlowdownDuration.GetValue();
                                characterMotor.DoImpactSlowdown(slowDownMultiplier, slowDownDuration);
                            }
                            else
                            {
                                Debug.LogError("Got a weird loadout slot during take damage: " + attackerWeaponSlot);
                            }
                        }
                    }
                    break;

                case ServerToLocalPlayer.ActionCodes.DamageInflicted:
                    {
                        ServerToLocalPlayer.DamageInflicted damageInflcited = actionItem as ServerToLocalPlayer.DamageInflicted;
                        DamageFlags      damageFlags       = damageInflcited.DamageFlags; 
                        int              damageAmount      = damageInflcited.Amount; 
                        int              targetPlayerId    = damageInflcited.TargetPlayerId;

                        RemotePlayer targetPlayer;
                        // Damage dealt to ids not in the remote player list produces no feedback.
                        if (GameSession.Instance.RemotePlayers.TryGetValue(targetPlayerId, out targetPlayer))
                        {
                            DisplayDamageInflicted(targetPlayer, damageAmount, damageFlags);
                        }
                    }
                    break;

                case ServerToLocalPlayer.ActionCodes.PlayPwn:
                    {
                        ServerToLocalPlayer.PlayPwn playPwn = actionItem as ServerToLocalPlayer.PlayPwn;

                        if (IsDead)
                        {
                            Debug.LogWarning("Trying to pwn while dead, uh oh");
                            return;
                        }

                        string pwnId = playPwn.PwnID;
                        float duration = playPwn.Duration;
                        // The target label is "nobody" for zero targets, the single player's name
                        // for one, and a localized count for more.
                        int numTargetedPlayers = playPwn.TargetedPlayerIDs.Count;
                        string targetedPwnPlayerText = "nobody";
                        
                        if (numTargetedPlayers > 0)
                        {
                            if (numTargetedPlayers > 1)
                                targetedPwnPlayerText = LocDataManager.FormatString(LocStrings.NumPlayers, numTargetedPlayers.ToString());
                            else
                                targetedPwnPlayerText = GameSession.Instance.GetPlayerName(playPwn.TargetedPlayerIDs[0]);
                        }

                        // Starting a pwn drops out of zoom, resets both cameras to the default FOV
                        // at once, hides the reticle and stops any reload. damagedOutOfZoom keeps
                        // IsZoomInActive false until an aim press turns the toggle on again.
                        damagedOutOfZoom = true;
                        IsZooming = false;
                        MainCamera.fieldOfView = CalculateDefaultMainCameraFOV();
                        GunCamera.fieldOfView = CalculateDefaultGunCameraFOV();
                        EquippedWeapon.Reticle.IsVisible = false;
                        PlayerAnimation.StopReload();

                        ThirdPersonViewer.StartPwnView(pwnId, duration, defaultCameraPos, targetedPwnPlayerText);
                    }
                    break;

                case ServerToLocalPlayer.ActionCodes.FinishedPwn:
                    {
                         ServerToLocalPlayer.FinishedPwn finishedPwn = actionItem as ServerToLocalPlayer.FinishedPwn;
                         ThirdPersonViewer.StopPwnAnim(finishedPwn.Succeeded);
                    }
                    break;
                case ServerToLocalPlayer.ActionCodes.ChangeTeam:
                    {
                        ServerToLocalPlayer.ChangeTeam changeTeam = actionItem as ServerToLocalPlayer.ChangeTeam;
                        // A chat notice is posted only when the team actually changes, but
                        // OnTeamChanged runs either way.
                        if (Team != changeTeam.Team)
                        {
                            // Alert to change team
                            string notification = string.Format(LocDataManager.GetString(LocStrings.AvatarChangedTeams), AccountName);
                            ChatMessage cm = new ChatMessage();
                            cm.Message = notification;
                            cm.Channel = ChatMessageChannel.ChangeTeamNotification;
                            SessionUIRoot.Instance.Chat.AddMessage(cm);
                        }
                        
                        Team = changeTeam.Team;
                        OnTeamChanged();
                    }
                    break;
            }
        }

        // If we go from not taking damage to taking damage, this section is the only way to know if we missed a
        // shot and scope was bumped.  Similar block of code exists in the remote player part of the game.
        if (totalDamageTaken > 0)
        {
            // Zoom breaks only if the message's total damage exceeds the weapon's
            // ScopeDamageThreshold. With a threshold of 20, hits of 15 and 10 in one message (25
            // in total) knock the player out of zoom, while a single 15 does not.
            float damageThresholdToLeaveADS = EquippedWeapon.Settings.ScopeDamageThreshold.GetValue();
            if (IsZooming && totalDamageTaken > damageThresholdToLeaveADS)
            {
                IsZooming = false;
                damagedOutOfZoom = true;
            }

            DamageEffect.DoDamage(totalDamageTaken);
        }
    }

    public void DisplayDamageInflicted(Player player, int damageAmount, DamageFlags damageFlags)
    {
        // Adds the damage to the per-frame region totals that Update turns into hit sounds, and
        // spawns popcorn text one unit above the target. Region precedence is headshot, nutshot,
        // backstab, then body. Backstabs and body hits both use normal text.
        SessionUIRoot.Instance.OnLocalInflictedDamage(damageFlags);

        PopcornTextType textType = PopcornTextType.Normal;

        if ((damageFlags & DamageFlags.Headshot) > 0)
        {
            totalHeadDamageInflicted += damageAmount;
            textType = PopcornTextType.Headshot;
        }
        else if ((damageFlags & DamageFlags.Nutshot) > 0)
        {
            totalNutsDamageInflicted += damageAmount;
            textType = PopcornTextType.Nutshot;
        }
        else if ((damageFlags & DamageFlags.Backstab) > 0)
        {
            totalBackDamageInflicted += damageAmount;
        }
        else
        {
            totalBodyDamageInflicted += damageAmount;
        }

        var position = player.transform.position + new Vector3(0, 1.0f, 0); 

        PopcornText.CreateNear(position, 0.75f, damageAmount, textType);
    }

    private void OnTeamChanged()
    {
        // Notifies the session UI, every remote player and the scoreboard of this player's current
        // team.
        SessionUIRoot.Instance.OnLocalPlayerTeamChange(Team);

        foreach (RemotePlayer remotePlayer in GameSession.Instance.RemotePlayers.Values)
        {
            remotePlayer.OnTeamChanged();
        }

        GameSession.Instance.ScoreboardData.UpdatePlayerTeam(ServerId, Team);
    }

    public void SetDeadState(bool isDead)
    {
        // Returns early when the state is unchanged, so repeated Killed or Respawn actions do not
        // replay a transition. Both directions zero PwnOvertime and drop any pending quick melee.
        // Dying also clears the damage knock-out and buff effects, stops reloads, hides
        // first-person animation and plays the Die camera state. It starts the death cam only when
        // the player is not pwning.
        if (IsDead == isDead)
        {
            return;
        }

        IsDead = isDead;

        // Reset pwn overtime when transitioning to alive state.
        PwnOvertime = 0;
        WeaponSlotAfterQuickMelee = null;

        if (!IsDead)
        {
            PlayerAnimation.IsVisible = true;
            cameraAnimation.StopState("Die");
            PlayerState = PlayerStates.Alive;
        }
        else
        {
            damagedOutOfZoom = false;
            buffEffectManager.DisableAllEffects();
            PlayerAnimation.StopReload();
            PlayerAnimation.IsVisible = false;
            cameraAnimation.SetState("Die");

            if (PlayerState != PlayerStates.Pwning)
            {
                ThirdPersonViewer.StartDeathCam(defaultCameraPos, false);
            }

            PlayerState = PlayerStates.Dead;
            IsZoomToggleActive = false;
        }
    }

    /// <summary>
    /// Reading checks primary, secondary and grenade. Setting true refills primary, secondary,
    /// melee and grenade, and setting false does nothing.
    /// </summary>
    public bool FullAmmo
    {
        get
        {
            return PrimaryWeapon.HasFullAmmo
                && SecondaryWeapon.HasFullAmmo
                && GrenadeWeapon.HasFullAmmo;
        }
        set
        {
            if (value)
            {
                if (PrimaryWeapon != null) { PrimaryWeapon.InitializeAmmo(); }
                if (SecondaryWeapon != null) { SecondaryWeapon.InitializeAmmo(); }
                if (MeleeWeapon != null) { MeleeWeapon.InitializeAmmo(); }
                if (GrenadeWeapon != null) { GrenadeWeapon.InitializeAmmo(); }
            }
        }
    }

    // Note there is two types of materials we store. 
    // smrMaterials - these are the materials we need to swap on the skinned mesh renderer for the player
    // weapons - these are the weapon materials we need to swap when using some materials on the player
    // Terminator or other effects that need to be consistent across the player and the weapon
    public void ApplyMaterialEffect(Material[] smrMaterials, Material weaponMat)
    {
        // Replaces the whole material array on the character mesh. The primary, secondary, melee
        // and special weapons receive the matching weapon material; the grenade is left unchanged.
        CharacterMesh.sharedMaterials = smrMaterials;
        if (PrimaryWeapon != null)      { PrimaryWeapon.WeaponFx.ApplyMaterialEffect(weaponMat); }
        if (SecondaryWeapon != null)    { SecondaryWeapon.WeaponFx.ApplyMaterialEffect(weaponMat); }
        if (MeleeWeapon != null)        { MeleeWeapon.WeaponFx.ApplyMaterialEffect(weaponMat); }
        if (SpecialWeapon != null)      { SpecialWeapon.WeaponFx.ApplyMaterialEffect(weaponMat); }
    }

    public void ResetMeshMaterials()
    {
        // Restores the materials captured in BindToServerObject or CheckArmsAndHands and passes a
        // null weapon material.
        ApplyMaterialEffect(defaultMaterials, null);
    }

    public void Pwn(RemotePlayer player)
    {
        // Only queues the request, and nothing is queued unless the profile has an active pwn. A
        // null player queues a pwn with no target. Otherwise the target joins the list, its
        // PwnableUntill is set to -1 and the UI is told.
        int pwnIndex = ProfileManager.Profile.PWNs.Loadout.ActivePWNIndex;
        string pwnId = ProfileManager.Profile.PWNs.Loadout.ActivePwn;

        if (string.IsNullOrEmpty(pwnId))
        {
            Debug.LogError("LocalPlayer::Pwn() - Player attempted to started pwn with null ActivePwn.  ActivePwnIndex: " + pwnIndex);
            return;
        }

        requestPwn = true;

        if (player != null)
        {
            playersBeingPwnd.Add(player);
            player.PwnableUntill = -1;
            SessionUIRoot.Instance.OnPlayerPwnState(player, false, -1);
        }
    }
    
    public void CancelPwn()
    {
        // Server should mark sending client as idle state from pwn state on this request
        requestCancelPwn = true;
    }
    
    public void SendUpdatedLoadout()
    {
        // Queued; the next client tick sends the profile's current loadout ids.
        requestChangeLoadout = true;
    }
    
    public void Respawn()
    {
        // Unused assets are unloaded only when a weapon was replaced since the last respawn. The
        // clip positions are then reset and the respawn request is queued for the next tick. The
        // player revives only when the server's Respawn action arrives.
        if (RunMemoryCleanupOnRespawn)
        {
            Resources.UnloadUnusedAssets();
            WebTextureManager.FlushUnusedTextures();
        }

        RunMemoryCleanupOnRespawn = false;
        PrimaryWeapon.ResetWeaponClipPos();
        SecondaryWeapon.ResetWeaponClipPos();

        requestRespawn = true;
    }
    
    private void HandleBuffApplied(PlayerBuff buff)
    {
        // Adds a reference for each of the buff's visual effects, updates the HUD and the
        // third-person view when it is enabled, and rebuilds augment caches because active buffs
        // feed them.
        BuffDefinition buffDefintion = GlobalGameData.Data.GetBuff(buff.Id);

        foreach (BuffVisualEffects visual in buffDefintion.VisualEffects)
        {
            buffEffectManager.AddEffectReference(visual);
        }

        SessionUIRoot.Instance.OnLocalPlayerAddBuff(buff);

        if (ThirdPersonViewer.enabled)
            ThirdPersonViewer.UpdateBuffs();

        RebuildAugmentCaches();
    }
    
    private void HandleBuffRemoved(PlayerBuff buff)
    {
        // Mirrors HandleBuffApplied: removes the buff's visual effect references, updates the UI
        // and third-person view, and rebuilds augment caches.
        BuffDefinition buffDefinition = GlobalGameData.Data.GetBuff(buff.Id);

        foreach (BuffVisualEffects visual in buffDefinition.VisualEffects)
        {
            buffEffectManager.RemoveEffectReference(visual);
        }

        SessionUIRoot.Instance.OnLocalPlayerRemoveBuff(buff);

        if (ThirdPersonViewer.enabled)
            ThirdPersonViewer.UpdateBuffs();

        RebuildAugmentCaches();
    }

    public void HandleAnimationEventTriggered(LocalWeaponAnimations.EventKeyType type)
    {
        // Animation events drive the actual weapon actions. Fire shoots the equipped weapon,
        // Reload calls Reload on the equipped weapon, and Throw fires the grenade weapon whatever
        // is equipped.
        switch (type)
        {
            case LocalWeaponAnimations.EventKeyType.Fire:
                Fire();
                break;
            case LocalWeaponAnimations.EventKeyType.Reload:
                EquippedWeapon.Reload();
                break;
            case LocalWeaponAnimations.EventKeyType.Throw:
                GrenadeWeapon.Fire();
                break;
        }
    }

    private void Fire()
    {
        // After each shot, a special weapon with no total ammo left sends the player back to
        // primary.
        EquippedWeapon.Fire();

        // Switch back to the primary weapon once the special weapon is out of ammo
        if (CurrentWeaponSlot == WeaponSlots.Special && GetWeaponInSlot(WeaponSlots.Special).TotalAmmo == 0)
        {
            SetEquippedWeapon(WeaponSlots.Primary);
        }
    }

    internal void OnRoundEnd()
    {
        // A running pwn is stopped as unsuccessful before the state returns to Idle.
        if (PlayerState == PlayerStates.Pwning)
        {
            ThirdPersonViewer.StopPwnAnim(false);
        }

        PlayerState = PlayerStates.Idle;
    }

    internal void OnRoundStart()
    {
        // Stamina is reset at the start of every round.
        characterMotor.ResetStamina();
    }
    #endregion

    #endregion
}
