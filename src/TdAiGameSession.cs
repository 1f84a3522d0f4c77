/*
 * Runs an offline training session against AI bots on top of GameSession, with no game server
 * behind it. The constructor registers the session with the session UI root, and OnEnterGameState
 * starts loading the map images and the level asynchronously. OnUpdate then polls that load each
 * frame, driving the loading overlay until the level is done, then sets up the map and spawns the
 * local player. Round changes arrive through AiSetGameRoundState, which forwards them to the UI
 * and the AI scene manager and, at round end, scales a coin and GXP reward and sends it to the
 * home server. Weapon fire is handled locally, either by spawning projectiles or by raising AI
 * threat events.
 */
using OpCode = Twitch.DataContracts.HomeServer.OpCode;
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.Math;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using Object = UnityEngine.Object;
using ZALDATEC;
using ExitGames.Client.Photon;
using Twitch.Client.Shared;
public partial class TdAiGameSession : GameSession
{

    /// <summary>
    /// Shown as the loading overlay header in PostConstruct.
    /// </summary>
    private string DisplayName;

    private bool isTutorial;

    private bool useBots;

    /// <summary>
    /// Passed to the round award UI along with the loot package; starts true in the parameterized
    /// constructor and can be changed through IsVictorious.
    /// </summary>
    private bool isVictorious;

    private int botDifficulty;

    /// <summary>
    /// Optional extra weapon added on top of the profile loadout when the local player is created;
    /// null means only the loadout is used.
    /// </summary>
    private WeaponDefinition TestingWeapon;

    /// <summary>
    /// Creates only the bot dictionary; unlike the other constructor it sets no Instance, level or
    /// UI registration.
    /// </summary>
    public TdAiGameSession()
    {
        BotPlayers = new Dictionary<int, LocalBotPlayer>();
    }

    /// <summary>
    /// Sets up a training-range session for the given level and makes it the current Instance. All
    /// state is set before InitSession, because the UI root receives this object in that call, and
    /// AssertInstance runs first so that the root exists.
    /// </summary>
    public TdAiGameSession(string levelName, string displayName, WeaponDefinition testingWeapon = null, bool useBots = false, int difficulty = 0)
    {
        BotPlayers = new Dictionary<int, LocalBotPlayer>();
        Instance = this;
        this.levelName = levelName;
        DisplayName = displayName;
        GameType = GameTypes.TrainingRange;
        TestingWeapon = testingWeapon;
        isTutorial = false;
        AllowChat = false;
        this.useBots = useBots;
        isVictorious = true;
        botDifficulty = difficulty;
        CurrentState = GameSessionState.Startup;
        GameplayState = GameplayStates.None;
        ScoreboardData = new ScoreboardData();
        AllowFullScreenInWebPlayer = true;
        PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.InitSession(this);
    }

    public bool GetUseBots
    {
        get
        {
            return this.useBots;
        }
    }

    public int BotDifficulty
    {
        get
        {
            return botDifficulty;
        }
        set
        {
            botDifficulty = value;
        }
    }

    public bool IsVictorious
    {
        get
        {
            return isVictorious;
        }
        set
        {
            isVictorious = value;
        }
    }

    /// <summary>
    /// Runs after injection, so the loading overlay signal is available; it shows the display name
    /// as the overlay header before loading starts.
    /// </summary>
    [PostConstruct]
    public void PostConstruct()
    {
        base.PostConstruct();
        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
        {
            Header = DisplayName,
        });
    }

    /// <summary>
    /// Instantiates the session context view under the HUD, builds default session settings and
    /// looks up the map by level name, which must be a key of MapsByID. The portrait and in-game
    /// map images are fetched asynchronously and may arrive during later states, so their handlers
    /// check Quitting and the current state. The level is loaded with LoadLevelAsync, and the state
    /// is left at LoadingLevel so that OnUpdate polls levelLoadSync until it completes.
    /// </summary>
    public override void OnEnterGameState()
    {
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load(GameSessionContextView.PREFAB_PATH));
        GameObjectUtilities.AttachToParent(gameObject, UIManager.Instance.HUDContainer);
        Settings = new GameVariationDefinition();
        Settings.DisplayName = string.Empty;
        Settings.ImagePath = string.Empty;
        Settings.AllowConsumables = true;
        Settings.DisplayMinimap = true;
        mapDefinition = new MapDefinition();
        mapDefinition.DisplayName = DisplayName;
        mapDefinition = GlobalGameData.Data.MapsByID[levelName];
        WebTextureManager.GetWebTexture(mapDefinition.PortraitImage, TextureFormat.RGB24, null, delegate (WebTexture webTexture)
        {
            HandleLoadingImageLoaded(webTexture);
        });
        // Maps with no in-game image get no minimap texture request.
        if (!string.IsNullOrEmpty(mapDefinition.InGameMapImage))
        {
            WebTextureManager.GetWebTexture(mapDefinition.InGameMapImage, TextureFormat.RGB24, null, delegate (WebTexture webTexture)
            {
                HandleLargeMapImageLoaded(webTexture);
            });
        }
        // The state passes through DownloadingLevel within this call, so the overlay handling in
        // OnUpdate starts at LoadingLevel.
        CurrentState = GameSessionState.DownloadingLevel;
        loadLevelProgress = 0f;
        processLevelProgress = 0f;
        Debug.Log("TdAiGameSession: Loading Level " + levelName);
        CurrentState = GameSessionState.LoadingLevel;
        levelLoadSync = Application.LoadLevelAsync(levelName);
        loadLevelProgress = 100f;
        processLevelProgress = 100f;
        Settings.ForceRespawn = true;
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEnterGameState();
    }

    /// <summary>
    /// Tears down the local player and the UI, unlocks the cursor, and notifies the tutorial
    /// manager when it is enabled.
    /// </summary>
    public override void OnLeaveGameState()
    {
        base.OnLeaveGameState();
        Screen.lockCursor = false;
        if (LocalPlayer != null)
        {
            Object.Destroy(LocalPlayer.gameObject);
        }
        LocalPlayer = null;
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnLeaveGameState();
        if (GameplayTutorialManager.Enabled)
        {
            GameplayTutorialManager.Instance.LeavingSession();
        }
        // Clears the static Instance only when it still points to this session, so a session
        // created in the meantime stays registered.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void HandleLoadingImageLoaded(WebTexture webTexture)
    {
        // Image callbacks can arrive after the session has started quitting, so each handler
        // returns early in that case.
        if (Quitting)
        {
            return;
        }
        // A portrait that arrives after the player has joined is ignored, so it does not appear as
        // the loading background once the game is running.
        if (CurrentState != GameSessionState.JoinedSession)
        {
            LoadingOverlayBackgroundSignal.Dispatch(webTexture);
        }
    }

    private void HandleLargeMapImageLoaded(WebTexture webTexture)
    {
        if (Quitting)
        {
            return;
        }
        // Hands the map image to the minimap together with the bounds stored in the map
        // definition.
        Rect minimapBounds = mapDefinition.MinimapBounds.ToRect();
        MinimapManager.Instance.SetMap(webTexture.Image, minimapBounds);
    }

    /// <summary>
    /// Resolves names in three steps: the local player's account name when the id matches its
    /// server id, then the account name of the AI agent registered for that bot id, and otherwise
    /// the localized Unset string.
    /// </summary>
    public override string GetPlayerName(int playerId)
    {
        if (playerId == this.LocalPlayer.ServerId)
        {
            return this.LocalPlayer.AccountName;
        }
        if (ZALDATEC.AiSceneManager.Instance.GetAgentByBotId(playerId) != null)
        {
            return ZALDATEC.AiSceneManager.Instance.GetAgentByBotId(playerId).BotPlayer.AccountName;
        }
        return LocDataManager.GetString(LocStrings.Unset);
    }

    /// <summary>
    /// Called each frame. Builds fresh loading overlay data from the current state and dispatches
    /// it only when something was filled in, so states other than the two loading ones send no
    /// overlay update.
    /// </summary>
    public override void OnUpdate()
    {
        if (Quitting)
        {
            return;
        }
        if (ScoreboardData != null)
        {
            ScoreboardData.Update();
        }
        LoadingOverlayData loadingOverlayData = new LoadingOverlayData();
        switch (CurrentState)
        {
            case GameSessionState.DownloadingLevel:
                {
                    if (processLevelProgress > 0f)
                    {
                        loadingOverlayData.LargeLabel = LocDataManager.GetString(LocStrings.Download_Level);
                        loadingOverlayData.SmallLabel = LocDataManager.FormatString(LocStrings.Processing_Progress_Format, (int)(100f * processLevelProgress));
                    }
                    else
                    {
                        loadingOverlayData.LargeLabel = LocDataManager.GetString(LocStrings.Download_Level);
                        loadingOverlayData.SmallLabel = LocDataManager.FormatString(LocStrings.Loading_Progress_Format, (int)(100f * loadLevelProgress));
                    }
                    loadingOverlayData.DebugLabel = "Downloading level...";
                    // The download phase fills the first 80 percent of the bar: a
                    // loadLevelProgress of 0.5 gives 0.4.
                    loadingOverlayData.Percentage = loadLevelProgress * 0.8f;
                    break;
                }
            case GameSessionState.LoadingLevel:
                {
                    loadingOverlayData.LargeLabel = LocDataManager.GetString(LocStrings.Download_Level);
                    loadingOverlayData.SmallLabel = LocDataManager.GetString(LocStrings.Process_Level);
                    loadingOverlayData.DebugLabel = "Opening map...";
                    // Opening the level fills the remaining 20 percent: async progress of 0.5
                    // gives 0.8 + 0.1 = 0.9.
                    loadingOverlayData.Percentage = 0.8f + ((levelLoadSync != null) ? (levelLoadSync.progress * 0.2f) : 0f);
                    // Runs on every frame of the LoadingLevel state: all children of the _AI
                    // object are activated and the FFA AI spawner object is disabled, each only if
                    // it is found.
                    GameObject aiRoot = GameObject.Find("_AI");
                    if (aiRoot != null)
                    {
                        for (int i = 0; i < aiRoot.transform.childCount; i++)
                        {
                            aiRoot.transform.GetChild(i).gameObject.SetActive(true);
                        }
                    }
                    GameObject aiSpawner = GameObject.Find("_AiSpawner_Session_FFA");
                    if (aiSpawner != null)
                    {
                        aiSpawner.SetActive(false);
                    }
                    // Clearing levelLoadSync and leaving LoadingLevel means this block runs once.
                    // Map setup, the move to JoinedSession and PreRound, hiding the overlay and
                    // creating the player all happen in this pass.
                    if (levelLoadSync.isDone)
                    {
                        levelLoadSync = null;
                        Debug.Log("AiGameSession: Level Loaded, Doing initial setup");
                        MapSettings.Initialize();
                        DoInitialLevelSetup();
                        PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();
                        Debug.Log("AiGameSession: Level Loaded, Joining Session");
                        CurrentState = GameSessionState.JoinedSession;
                        GameplayState = GameplayStates.PreRound;
                        LoadingOverlayHideSignal.Dispatch();
                        Initialized = true;
                        // Created only after the level is loaded and set up, since
                        // CreateLocalPlayer reads its spawn point from AiTdSessionSpawner.
                        CreateLocalPlayer();
                        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnGameSessionStarted(GameType);
                        GameSessionStartedSignal.Dispatch(GameType);
                    }
                    break;
                }
        }
        if (loadingOverlayData.HasData())
        {
            LoadingOverlaySetDataSignal.Dispatch(loadingOverlayData);
        }
        // ServerTimeController is advanced only when IsInServerGameSession is true.
        if (IsInServerGameSession)
        {
            ServerTimeController.Update();
        }
    }


    /// <summary>
    /// Entry point for round changes in this offline session. It records the new state and
    /// dispatches on it. Setup and countdown go to the UI, and countdown also resets the
    /// scoreboard. An end or game over while not Playing quits to the main menu; otherwise it runs
    /// the round-end path. Playing syncs the round clock and starts the round. Any other state only
    /// updates CurrentRoundState.
    /// </summary>
    public void AiSetGameRoundState(RoundState roundState)
    {
        int clientSimulationTimeInMS = ClientSimulationTimeInMS;
        CurrentRoundState = roundState.NewState;
        switch (roundState.NewState)
        {
            case RoundState.StateEnum.RoundSetup:
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundSetup(roundState);
                break;
            case RoundState.StateEnum.Countdown:
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundCountdown(roundState);
                ScoreboardData.Reset();
                break;
            case RoundState.StateEnum.GameOver:
            case RoundState.StateEnum.RoundEnded:
                if (GameplayState != GameplayStates.Playing)
                {
                    Quitting = true;
                    GoToGameStateSignal.Dispatch(new GameStateMainMenuData(null));
                }
                else
                {
                    AiOnRoundEnd(roundState);
                }
                break;
            case RoundState.StateEnum.Playing:
                // Passes elapsed and total seconds: with a 300-second round and 240 remaining, 60
                // of 300 have elapsed.
                ServerTimeController.UpdateRoundTime(roundState.StateDuration - roundState.SecondsRemaining, roundState.StateDuration);
                AiOnRoundStart(roundState);
                break;
        }
    }

    /// <summary>
    /// Marks the session as Playing, clears this round's awards and calls Reset on every
    /// ObjectExploder in the scene before notifying the AI manager and the UI.
    /// </summary>
    private void AiOnRoundStart(RoundState roundState)
    {

        GameplayState = GameplayStates.Playing;
        awardsEarnedThisRound.Clear();
        ObjectExploder[] exploders = Object.FindObjectsOfType(typeof(ObjectExploder)) as ObjectExploder[];
        foreach (ObjectExploder objectExploder in exploders)
        {
            objectExploder.Reset();
        }
        ZALDATEC.AiSceneManager.Instance.OnRoundStart();
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundStart(roundState);
    }

    /// <summary>
    /// Moves to EndOfRound unless the player is waiting to respawn, records when the next round
    /// begins, notifies the AI and the UI, then grants the reward. A missing local player is only
    /// logged.
    /// </summary>
    private void AiOnRoundEnd(RoundState roundState)
    {
        if (LocalPlayer != null)
        {
        }
        else
        {
            LoggingUtilities.ExternalLog("Going to EndOfRound state. LocalPlayer == null.");
        }
        if (GameplayState != GameplayStates.WaitingToRespawn)
        {
            GameplayState = GameplayStates.EndOfRound;
        }
        // SecondsRemaining is treated as the time until the next round: 10 seconds at a Time.time
        // of 120 gives 130.
        timeNextRoundStarts = Time.time + roundState.SecondsRemaining;
        ZALDATEC.AiSceneManager.Instance.OnRoundEnd();
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundEnd(roundState);
        SetupPlayerLootPackage();
    }

    /// <summary>
    /// Reads the coins and GXP earned from AiScoreManager and keeps 30 percent of each, truncated,
    /// so 95 coins become 28. The scaled package is shown in the round award UI and then sent to
    /// the home server as a single-player reward. A failed request is only logged, and the UI has
    /// already shown the reward by then.
    /// </summary>
    private void SetupPlayerLootPackage()
    {
        LootPackage lootPackage = new LootPackage();
        lootPackage.Coins = SingletonBehaviour<AiScoreManager>.Instance.PlayerCoinsEarned();
        lootPackage.GXP = SingletonBehaviour<AiScoreManager>.Instance.PlayerGxpEarned();
        lootPackage.Coins = (int)(lootPackage.Coins * 0.3f);
        lootPackage.GXP = (int)(lootPackage.GXP * 0.3f);
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEventRoundAwardRecieved(lootPackage, isVictorious);

        SinglePlayerRewardPackage data = new SinglePlayerRewardPackage
        {
            Coins = lootPackage.Coins,

            GXP = lootPackage.GXP
        };
        HomeServerManager.Instance.CallOpRequest(OpCode.GiveSinglePlayerReward, data, delegate (ReturnCode returnCode, ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            // Any non-zero return code is treated as a failure.
            if (returnCode != 0)
            {
                Debug.LogError("Failed to give player bot reward, Error Code: " + returnCode);
            }
        });
    }

    public override void OnGUI()
    {
        if (IsInServerGameSession)
        {
        }
    }

    /// <summary>
    /// Builds a create-player request locally rather than receiving one from a server. It takes the
    /// spawn position and facing from the session spawner, sets 500 health, the primary slot and
    /// the single-player team, and adds the profile's four loadout weapons.
    /// </summary>
    private void CreateLocalPlayer()
    {
        CreatePlayerResponse createPlayerResponse = new CreatePlayerResponse();
        SO_PlayerSpawn playerSpawnLocation = AiTdSessionSpawner.Instance.GetPlayerSpawnLocation();
        createPlayerResponse.Position = playerSpawnLocation.transform.position.ToTwitchVector();
        createPlayerResponse.LookAt = playerSpawnLocation.transform.forward.ToTwitchVector();
        createPlayerResponse.Health = 500;
        createPlayerResponse.FullHealth = 500;
        createPlayerResponse.CurrentWeaponSlot = WeaponSlots.Primary;
        createPlayerResponse.Team = TwitchTeams.SinglePlayer;
        AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
        AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID);
        AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID);
        AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID);
        // The testing weapon is added after the loadout, so it replaces the loadout weapon in the
        // same slot. It becomes the current weapon unless it is a grenade, in which case the
        // primary stays selected.
        if (TestingWeapon != null)
        {
            AddPlayerWeaponData(createPlayerResponse, TestingWeapon.Id);
            if (TestingWeapon.Slot != WeaponSlots.Grenade)
            {
                createPlayerResponse.CurrentWeaponSlot = TestingWeapon.Slot;
            }
        }
        CreatePlayer(createPlayerResponse);
    }

    /// <summary>
    /// Builds weapon data for one id and stores it in the loadout slot given by the global weapon
    /// definition. Weapons in the profile use their attached mods, looked up in the weapon
    /// definition, and mods that are not found are logged and skipped. Other weapons get every mod
    /// flagged IncludeWithWeapon. Mods are keyed by category, so a later mod in the same category
    /// replaces an earlier one.
    /// </summary>
    private void AddPlayerWeaponData(CreatePlayerResponse createPlayer, string weaponId)
    {
        PlayerWeaponData playerWeaponData = new PlayerWeaponData();
        playerWeaponData.WeaponID = weaponId;
        if (ProfileManager.Profile.Weapons.ByID.ContainsKey(weaponId))
        {
            Twitch.DataContracts.Profile.Weapon weapon = ProfileManager.Profile.Weapons.ByID[weaponId];
            foreach (string value in weapon.AttachedMods.Values)
            {
                WeaponModDefinition value2 = null;
                if (!weapon.Definition.Mods.TryGetValue(value, out value2))
                {
                    Debug.LogError("Weapon: " + weaponId + " has unknown mod: " + value);
                }
                else
                {
                    playerWeaponData.Mods[value2.ModCategory] = value2.Id;
                }
            }
        }
        else
        {
            WeaponDefinition weaponByID = GlobalGameData.Data.GetWeaponByID(weaponId);
            List<WeaponModDefinition> list = weaponByID.Mods.Values.Where((WeaponModDefinition o) => o.IncludeWithWeapon == true).ToList();
            foreach (WeaponModDefinition item in list)
            {
                playerWeaponData.Mods[item.ModCategory] = item.Id;
            }
        }
        // The id must exist in WeaponsByID; a slot other than the four handled cases leaves the
        // loadout unchanged.
        WeaponDefinition weaponDefinition = GlobalGameData.Data.WeaponsByID[weaponId];
        switch (weaponDefinition.Slot)
        {
            case WeaponSlots.Primary:
                createPlayer.WeaponLoadout.PrimaryWeapon = playerWeaponData;
                break;
            case WeaponSlots.Secondary:
                createPlayer.WeaponLoadout.SecondaryWeapon = playerWeaponData;
                break;
            case WeaponSlots.Melee:
                createPlayer.WeaponLoadout.MeleeWeapon = playerWeaponData;
                break;
            case WeaponSlots.Grenade:
                createPlayer.WeaponLoadout.GrenadeWeapon = playerWeaponData;
                break;
        }
    }

    /// <summary>
    /// Handles the local player's shot without a server. Projectile weapons spawn the weapon's
    /// projectile prefab at the given position under the imposter container, facing the gun camera.
    /// An OfflineSessionGrenade then launches it along the main camera's forward at the weapon's
    /// projectile speed. Hitscan weapons only raise a weapon-fire threat event for the AI at the
    /// player's position. An empty slot or an empty prefab name is logged and the shot is dropped.
    /// </summary>
    public override void SendWeaponFireToServer(Twitch.Math.Vector3 position, Twitch.Math.Vector3[] rays, WeaponFireFlags[] shotFlags, WeaponDefinition weaponDef)
    {
        if (weaponDef.ShotType == ShotType.Projectile)
        {
            WeaponScript weaponInSlot = LocalPlayer.Instance.GetWeaponInSlot(weaponDef.Slot);
            if (weaponInSlot == null)
            {
                Debug.LogWarning("Unable to find loadout data for weapon: " + weaponDef.Id);
                return;
            }
            string value = weaponInSlot.Settings.ProjectilePrefab.GetValue();
            if (string.IsNullOrEmpty(value))
            {
                Debug.LogWarning("No projectile prefab defined for weapon: " + weaponDef.Id);
                return;
            }

            Object original = ResourceBundle.Load("Prefabs/Server Objects/Imposters/Projectiles/" + value);
            Vector3 position2 = new Vector3(position.X, position.Y, position.Z);
            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position2, LocalPlayer.GunCamera.transform.rotation);
            gameObject.transform.parent = ImposterContainer.transform;
            OfflineSessionGrenade offlineSessionGrenade = gameObject.AddComponent<OfflineSessionGrenade>();
            // The source entity is set only in an offline session.
            if (GameSession.Instance.IsOfflineSession)
            {
                offlineSessionGrenade.sourceEntity = ZALDATEC.AiSceneManager.Instance.Player;
            }
            offlineSessionGrenade.Init(weaponInSlot.Settings.ProjectileSpeed.GetValue() * LocalPlayer.MainCamera.transform.forward, weaponInSlot);
        }
        else if (weaponDef.ShotType == ShotType.Hitscan)
        {
            ZALDATEC.AiSceneManager.Instance.OnGlobalThreatEvent(ZALDATEC.WorldEventType.WeaponFire, ZALDATEC.ThreatType.Enemy, ZALDATEC.AiSceneManager.Instance.Player, ZALDATEC.AiSceneManager.Instance.Player.gameRoundObjectIndex, ZALDATEC.AiSceneManager.Instance.Player.transform.position);

        }
    }

    /// <summary>
    /// Bot version of the same flow: the projectile faces and flies along the bot's transform, and
    /// the grenade is tied to the bot's weapon script. Its hitscan threat event carries the bot's
    /// round index and position.
    /// </summary>
    public void BotSendWeaponFireToServer(Twitch.Math.Vector3 position, Twitch.Math.Vector3[] rays, WeaponFireFlags[] shotFlags, WeaponDefinition weaponDef, LocalBotPlayer bot)
    {
        if (weaponDef.ShotType == ShotType.Projectile)
        {
            LocalBotWeapon weaponInSlot = bot.GetWeaponInSlot(weaponDef.Slot);
            if (weaponInSlot == null)
            {
                Debug.LogWarning("Unable to find loadout data for weapon: " + weaponDef.Id);
                return;
            }
            string value = weaponInSlot.Settings.ProjectilePrefab.GetValue();
            if (string.IsNullOrEmpty(value))
            {
                Debug.LogWarning("No projectile prefab defined for weapon: " + weaponDef.Id);
                return;
            }

            Object original = ResourceBundle.Load("Prefabs/Server Objects/Imposters/Projectiles/" + value);
            Vector3 position2 = new Vector3(position.X, position.Y, position.Z);
            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position2, bot.transform.rotation);
            gameObject.transform.parent = ImposterContainer.transform;
            OfflineSessionGrenade offlineSessionGrenade = gameObject.AddComponent<OfflineSessionGrenade>();
            if (GameSession.Instance.IsOfflineSession)
            {
                offlineSessionGrenade.sourceEntity = bot._bot;
            }
            offlineSessionGrenade.Init(weaponInSlot.Settings.ProjectileSpeed.GetValue() * bot.transform.forward, null, weaponInSlot.WeaponScript);
        }
        else if (weaponDef.ShotType == ShotType.Hitscan)
        {
            ZALDATEC.AiSceneManager.Instance.OnGlobalThreatEvent(ZALDATEC.WorldEventType.WeaponFire, ZALDATEC.ThreatType.Enemy, ZALDATEC.AiSceneManager.Instance.Player, bot._bot.gameRoundObjectIndex, bot.transform.position);

        }
    }

    protected override void DisconnectClient()
    {
    }

    /// <summary>
    /// Derived from Unity game time in milliseconds: a Time.time of 12.5 gives 12500.
    /// </summary>
    public override int ServerTimeInMS
    {
        get
        {
            return (int)(Time.time * 1000f);
        }
    }
    /// <summary>
    /// Adds each pwnable bot that is not already queued to the local player's pwn list, then plays
    /// the pwn on the first entry in that list, which may be one queued earlier.
    /// </summary>
    public override void PwnAnyInRange()
    {
        foreach(KeyValuePair<int, LocalBotPlayer> item in BotPlayers )
        {
            if (!AiLocalPLayer.GetPlayersBeeingPwndList.Contains(item.Value) && item.Value.IsPwnable)
            {
                AiLocalPLayer.GetPlayersBeeingPwndList.Add(item.Value);
            }          
        }
        if (AiLocalPLayer.GetPlayersBeeingPwndList.Count > 0)
        {
            AiLocalPLayer.PlayPwn(AiLocalPLayer.GetPlayersBeeingPwndList[0]);
        }
    }

    /// <summary>
    /// True if at least one bot is pwnable and false when there are no bots; every bot is checked
    /// without stopping early.
    /// </summary>
    public override bool AnyPwnPromptsInRange
    {

        get
        {
            bool result = false;
            foreach(KeyValuePair<int, LocalBotPlayer> item in BotPlayers)
            {
                result |= item.Value.IsPwnable;
            }
            return result;
        }
    }

    /// <summary>
    /// Pairs an event name with the load fraction it belongs to and a flag recording whether it was
    /// fired.
    /// </summary>
    protected struct LevelLoadedEvent
    {
        public string Kontagent_Event;
        public float PercentageLoaded;
        public bool EventFired;
    }

    /// <summary>
    /// Five tutorial load milestones at 0, 25, 50, 75 and 90 percent, in ascending order, with
    /// EventFired starting false in each.
    /// </summary>
    protected static LevelLoadedEvent[] LevelLoadedEvents = new LevelLoadedEvent[5]
    {
        new LevelLoadedEvent
        {
            Kontagent_Event = "tutorial_load_start",
            PercentageLoaded = 0f
        },
        new LevelLoadedEvent
        {
            Kontagent_Event = "tutorial_load_25",
            PercentageLoaded = 0.25f
        },
        new LevelLoadedEvent
        {
            Kontagent_Event = "tutorial_load_50",
            PercentageLoaded = 0.5f
        },
        new LevelLoadedEvent
        {
            Kontagent_Event = "tutorial_load_75",
            PercentageLoaded = 0.75f
        },
        new LevelLoadedEvent
        {
            Kontagent_Event = "tutorial_load_90",
            PercentageLoaded = 0.9f
        }
    };
}
