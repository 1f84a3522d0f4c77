using Twitch.DataContracts;
using System.Linq;
using System;
using System.Collections.Generic;
using ZALDATEC;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Service;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class AiGameSession : GameSession
{
    private string DisplayName;
    private bool useBots;
    public AiLocalPlayer AiLocalPLayer;
    public Dictionary<int, LocalBotPlayer> BotPlayers;
    private int botDifficulty;
    private WeaponDefinition TestingWeapon;

    public AiGameSession()
    {
        BotPlayers = new Dictionary<int, LocalBotPlayer>();
    }

    public AiGameSession(string levelName, string displayName, WeaponDefinition testingWeapon = null, bool useBots = false, int difficulty = 0)
    {
        BotPlayers = new Dictionary<int, LocalBotPlayer>();
        GameSession.Instance = this;
        this.levelName = levelName;
        this.DisplayName = displayName;
        this.GameType = GameTypes.TDM;
        this.TestingWeapon = testingWeapon;
        this.AllowChat = false;
        this.useBots = useBots;
        this.botDifficulty = difficulty;

        CurrentState = GameSessionState.Startup;
        GameplayState = GameplayStates.None;
        ScoreboardData = new ScoreboardData();
        AllowFullScreenInWebPlayer = true;

        PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.InitSession(this);
    }

    public bool GetUseBots
    {
        get { return useBots; }
    }

    public int BotDifficulty
    {
        get { return botDifficulty; }
        set { botDifficulty = value; }
    }

    [PostConstruct]
    public new void PostConstruct()
    {
        base.PostConstruct();
        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData { Header = DisplayName });
    }

    public override void OnEnterGameState()
    {
        UnityEngine.GameObject instantiatedContext = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load(GameSessionContextView.PREFAB_PATH));
        GameObjectUtilities.AttachToParent(instantiatedContext, UIManager.Instance.HUDContainer);

        Settings = new GameVariationDefinition();
        Settings.DisplayName = string.Empty;
        Settings.ImagePath = string.Empty;
        Settings.AllowConsumables = true;
        Settings.DisplayMinimap = true;

        mapDefinition = new MapDefinition();
        mapDefinition.DisplayName = DisplayName;
        mapDefinition = GlobalGameData.Data.MapsByID[levelName];
        WebTextureManager.GetWebTexture(mapDefinition.PortraitImage, TextureFormat.DXT5, null, HandleLoadingImageLoaded);
        if (!string.IsNullOrEmpty(mapDefinition.InGameMapImage))
        {
            WebTextureManager.GetWebTexture(mapDefinition.InGameMapImage, TextureFormat.DXT5, null, HandleLargeMapImageLoaded);
        }

        // Start Loading Primary Level
        CurrentState = GameSessionState.DownloadingLevel;
        loadLevelProgress = 0;
        processLevelProgress = 0;

        UnityEngine.Debug.Log("AiGameSession: Loading Level " + levelName);
        CurrentState = GameSessionState.LoadingLevel;
        levelLoadSync = UnityEngine.Application.LoadLevelAsync(levelName);

        loadLevelProgress = 100;
        processLevelProgress = 100;
		Settings.ForceRespawn = true;

        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEnterGameState();
    }

    public override void OnLeaveGameState()
    {
        base.OnLeaveGameState();

        if (AiSceneManager.Instance != null)
        {
            AiSceneManager.Instance.OnQuitMatch();
        }

        UnityEngine.Screen.lockCursor = false;
        if (this.LocalPlayer != null)
        {
            UnityEngine.Object.Destroy(LocalPlayer.gameObject);
        }

        LocalPlayer = null;
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnLeaveGameState();

        if (GameplayTutorialManager.Enabled) { GameplayTutorialManager.Instance.LeavingSession(); }

        if (GameSession.Instance == this)
        {
            GameSession.Instance = null;
        }

        // Unregister Updates
        OnUpdateSignal.RemoveListener(OnUpdate);
        OnGuiSignal.RemoveListener(OnGUI);
    }

    private void HandleLoadingImageLoaded(WebTexture webTexture)
    {
        if (Quitting) { return; }

        if (CurrentState != GameSessionState.JoinedSession)
        {
            LoadingOverlayBackgroundSignal.Dispatch(webTexture);
        }
    }

    private void HandleLargeMapImageLoaded(WebTexture webTexture)
    {
        if (Quitting) { return; }

        Rect bounds = mapDefinition.MinimapBounds.ToRect();

        MinimapManager.Instance.SetMap(webTexture.Image, bounds);
    }

    public override string GetPlayerName(int playerId)
    {
        if (playerId == LocalPlayer.ServerId) { return LocalPlayer.AccountName; }
        if ((AiSceneManager.Instance.GetAgentByBotId(playerId)) != null) { return AiSceneManager.Instance.GetAgentByBotId(playerId).BotPlayer.AccountName; }

        else return LocDataManager.GetString(LocStrings.GSTR_LBL_UNKNOWN);
    }

    public override void OnUpdate()
    {
        if (Quitting) { return; }

        if (ScoreboardData != null)
        {
            ScoreboardData.Update();
        }

        LoadingOverlayData loadingData = new LoadingOverlayData();
        switch (CurrentState)
        {
            case GameSessionState.DownloadingLevel:
                if (processLevelProgress > 0)
                {
                    loadingData.LargeLabel = LocDataManager.GetString(LocStrings.LBL_LOADING);
                    loadingData.SmallLabel = LocDataManager.FormatString(LocStrings.SCF_LBL_PROCESSING_LEVEL_PROGRESS, (int)(100f * processLevelProgress));
                }
                else
                {
                    loadingData.LargeLabel = LocDataManager.GetString(LocStrings.LBL_LOADING);
                    loadingData.SmallLabel = LocDataManager.FormatString(LocStrings.SCF_LBL_DOWNLOADING_LEVEL_PROGRESS, (int)(100f * loadLevelProgress));
                }

                loadingData.DebugLabel = "Downloading level...";
                loadingData.Percentage = loadLevelProgress * 0.8f;
                break;
            case GameSessionState.LoadingLevel:
                loadingData.LargeLabel = LocDataManager.GetString(LocStrings.LBL_LOADING);
                loadingData.SmallLabel = LocDataManager.GetString(LocStrings.SCF_LBL_OPENING_LEVEL);
                loadingData.DebugLabel = "Opening map...";
                loadingData.Percentage = 0.8f + (levelLoadSync == null ? 0 : (levelLoadSync.progress * 0.2f));

                GameObject aiRoot = GameObject.Find("_AI");
                if (aiRoot != null) { for (int i = 0; i < aiRoot.transform.childCount; i++) { aiRoot.transform.GetChild(i).gameObject.SetActive(true); } }
                if (GameObject.Find("TDMode")) { GameObject.Find("TDMode").gameObject.SetActive(false); }

                // One player by default
                if (!useBots) { AiSessionSpawner.Instance.agentCount = 0; }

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

                    CreateLocalPlayer();

                    PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnGameSessionStarted(GameType);
                    GameSessionStartedSignal.Dispatch(GameType);
                }
                break;
        }

        if (loadingData.HasData())
        {
            LoadingOverlaySetDataSignal.Dispatch(loadingData);
        }

        if (IsInServerGameSession)
        {
            ServerTimeController.Update();
        }
    }

    public void AiSetGameRoundState(RoundState roundState)
    {
        int simulationTime = ClientSimulationTimeInMS;
        CurrentRoundState = roundState.NewState;

        switch (roundState.NewState)
        {
            case RoundState.StateEnum.Setup:
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundSetup(roundState);
                break;
            case RoundState.StateEnum.Countdown:
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundCountdown(roundState);
                ScoreboardData.Reset();
                break;
            case RoundState.StateEnum.Ending:
                if (GameplayState != GameplayStates.Playing)
                {
                    Quitting = true;
                    GoToGameStateSignal.Dispatch(new GameStateMainMenuData());
                }
                else
                {
                    AiOnRoundEnd(roundState);
                }
                break;
            case RoundState.StateEnum.Started:
                ServerTimeController.UpdateRoundTime(roundState.StateDuration - roundState.SecondsRemaining, roundState.StateDuration);
                AiOnRoundStart(roundState);
                break;
        }
    }

    private void AiOnRoundStart(RoundState roundState)
    {
        GameplayState = GameplayStates.Playing;
        awardsEarnedThisRound.Clear();
        ObjectExploder[] objs = FindObjectsOfType(typeof(ObjectExploder)) as ObjectExploder[];
        foreach (ObjectExploder o in objs) { o.Reset(); }
        AiSceneManager.Instance.OnRoundStart();

        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundStart(roundState);
    }

    private void AiOnRoundEnd(RoundState roundState)
    {
        if (LocalPlayer == null)
        {
            LoggingUtilities.ExternalLog("Going to EndOfRound state. LocalPlayer == null.");
        }
        if (GameplayState != GameplayStates.WaitingToRespawn)
        {
            GameplayState = GameplayStates.EndOfRound;
        }

        timeNextRoundStarts = Time.time + roundState.SecondsRemaining;

        AiSceneManager.Instance.OnRoundEnd();

        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundEnd(roundState);

        // Give Rewards
        SetupPlayerLootPackage();
    }

    private void SetupPlayerLootPackage()
    {
        LootPackage rewardsPackage = new LootPackage();
        rewardsPackage.Coins = AiScoreManager.Instance.PlayerCoinsEarned();
        rewardsPackage.GXP = AiScoreManager.Instance.PlayerGxpEarned();

        rewardsPackage.Coins = (int)((float)rewardsPackage.Coins * 0.30f);
        rewardsPackage.GXP = (int)((float)rewardsPackage.GXP * 0.30f);

        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEventRoundAwardRecieved(rewardsPackage, false);

        // Award Rewards to Offline Player
        Twitch.DataContracts.HomeServer.SinglePlayerRewardPackage requestBody = new Twitch.DataContracts.HomeServer.SinglePlayerRewardPackage
        {
            Coins = rewardsPackage.Coins,
            GXP = rewardsPackage.GXP
        };
        HomeServerManager.Instance.CallOpRequest(Twitch.DataContracts.HomeServer.OpCode.GiveSinglePlayerReward, requestBody, delegate (ReturnCode returnCode, ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (returnCode != ReturnCode.OK) { Debug.LogError("Failed to give player bot reward, Error Code: " + returnCode.ToString()); }
        });
    }

    public override void OnGUI()
    {
        if (IsInServerGameSession)
        {
        }
    }

    private void CreateLocalPlayer()
    {
        Twitch.DataContracts.GameServer.CreatePlayerResponse createPlayer = new Twitch.DataContracts.GameServer.CreatePlayerResponse();

        SO_PlayerSpawn spawnLoc = AiSceneManager.Instance.GetNextSpawnLocation();
        createPlayer.Position = spawnLoc.transform.position.ToTwitchVector();
        createPlayer.LookAt = spawnLoc.transform.forward.ToTwitchVector();
        createPlayer.Health = 100;
        createPlayer.FullHealth = 100;
        createPlayer.CurrentWeaponSlot = WeaponSlots.Primary;
        createPlayer.Team = TwitchTeams.FFA;

        AddPlayerWeaponData(createPlayer, ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
        AddPlayerWeaponData(createPlayer, ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID);
        AddPlayerWeaponData(createPlayer, ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID);
        AddPlayerWeaponData(createPlayer, ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID);

        // Overriding default settings for testing
        if (TestingWeapon != null)
        {
            AddPlayerWeaponData(createPlayer, TestingWeapon.Id);
            if (TestingWeapon.Slot != WeaponSlots.Grenade)
            {
                createPlayer.CurrentWeaponSlot = TestingWeapon.Slot;
            }
        }

        CreatePlayer(createPlayer);
    }

    private void AddPlayerWeaponData(Twitch.DataContracts.GameServer.CreatePlayerResponse createPlayer, string weaponId)
    {
        Twitch.DataContracts.GameServer.PlayerWeaponData playerWeaponData = new PlayerWeaponData();
        playerWeaponData.WeaponID = weaponId;
        if (ProfileManager.Profile.Weapons.ByID.ContainsKey(weaponId))
        {
            Twitch.DataContracts.Profile.Weapon weapon = ProfileManager.Profile.Weapons.ByID[weaponId];
            foreach (var modPair in weapon.AttachedMods)
            {
                WeaponModDefinition modInfo = null;
                if (!weapon.Definition.Mods.TryGetValue(modPair.Value, out modInfo))
                {
                    Debug.LogError("Weapon: " + weaponId + " has unknown mod: " + modPair.Value);
                    continue;
                }

                playerWeaponData.Mods[modInfo.ModCategory] = modInfo.Id;
            }
        }
        else
        {
            WeaponDefinition weapon = GlobalGameData.Data.GetWeaponByID(weaponId);
            List<WeaponModDefinition> mods = weapon.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList();
            foreach (WeaponModDefinition mod in mods)
            {
                playerWeaponData.Mods[mod.ModCategory] = mod.Id;
            }
        }

        switch (GlobalGameData.Data.WeaponsByID[weaponId].Slot)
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

    protected struct LevelLoadedEvent
    {
        public string Kontagent_Event;
        public float PercentageLoaded;
        public bool EventFired;
    }

    protected static LevelLoadedEvent[] LevelLoadedEvents = new LevelLoadedEvent[]
    {
        new LevelLoadedEvent { Kontagent_Event = "tutorial_load_start", PercentageLoaded = 0f },
        new LevelLoadedEvent { Kontagent_Event = "tutorial_load_25", PercentageLoaded = 0.25f },
        new LevelLoadedEvent { Kontagent_Event = "tutorial_load_50", PercentageLoaded = 0.5f },
        new LevelLoadedEvent { Kontagent_Event = "tutorial_load_75", PercentageLoaded = 0.75f },
        new LevelLoadedEvent { Kontagent_Event = "tutorial_load_90", PercentageLoaded = 0.9f },
    };

    public override void SendWeaponFireToServer(Twitch.Math.Vector3 position, Twitch.Math.Vector3[] rays, Twitch.WeaponFireFlags[] shotFlags, WeaponDefinition weaponDef)
    {
        if (weaponDef.ShotType == ShotType.Projectile)
        {
            WeaponScript weapon = (global::LocalPlayer.Instance).GetWeaponInSlot(weaponDef.Slot);
            if (weapon == null)
            {
                Debug.LogWarning("Unable to find loadout data for weapon: " + weaponDef.Id);
                return;
            }

            string projectilePrefabName = weapon.Settings.ProjectilePrefab.GetValue();
            if (string.IsNullOrEmpty(projectilePrefabName))
            {
                Debug.LogWarning("No projectile prefab defined for weapon: " + weaponDef.Id);
                return;
            }

            UnityEngine.Object newPrefab = ResourceBundle.Load("Prefabs/Server Objects/Imposters/Projectiles/" + projectilePrefabName);
            Vector3 instantiatePos;
            instantiatePos.x = position.X;
            instantiatePos.y = position.Y;
            instantiatePos.z = position.Z;
            UnityEngine.GameObject obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(newPrefab, instantiatePos, LocalPlayer.GunCamera.transform.rotation);
            obj.transform.parent = ImposterContainer.transform;
            OfflineSessionGrenade grenade = obj.AddComponent<OfflineSessionGrenade>();
            if (GameSession.Instance.IsOfflineSession)
            {
                grenade.sourceEntity = AiSceneManager.Instance.Player;
            }

            grenade.Init(weapon.Settings.ProjectileSpeed.GetValue() * LocalPlayer.MainCamera.transform.forward, weapon, null, GameSession.Instance.LocalPlayer.ServerId);
        }
        else if (weaponDef.ShotType == ShotType.Hitscan)
        {
            AiSceneManager.Instance.OnGlobalThreatEvent(WorldEventType.WeaponFire, ThreatType.Enemy, AiSceneManager.Instance.Player, AiSceneManager.Instance.Player.gameRoundObjectIndex, AiSceneManager.Instance.Player.gameObject.transform.position);
        }
    }

    public void BotSendWeaponFireToServer(Twitch.Math.Vector3 position, Twitch.Math.Vector3[] rays, Twitch.WeaponFireFlags[] shotFlags, WeaponDefinition weaponDef, LocalBotPlayer bot)
    {
        if (weaponDef.ShotType == ShotType.Projectile)
        {
            LocalBotWeapon weapon = bot.GetWeaponInSlot(weaponDef.Slot);
            if (weapon == null)
            {
                Debug.LogWarning("Unable to find loadout data for weapon: " + weaponDef.Id);
                return;
            }

            string projectilePrefabName = weapon.Settings.ProjectilePrefab.GetValue();
            if (string.IsNullOrEmpty(projectilePrefabName))
            {
                Debug.LogWarning("No projectile prefab defined for weapon: " + weaponDef.Id);
                return;
            }

            UnityEngine.Object newPrefab = ResourceBundle.Load("Prefabs/Server Objects/Imposters/Projectiles/" + projectilePrefabName);
            Vector3 instantiatePos;
            instantiatePos.x = position.X;
            instantiatePos.y = position.Y;
            instantiatePos.z = position.Z;
            UnityEngine.GameObject obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(newPrefab, instantiatePos, bot.transform.rotation);
            obj.transform.parent = ImposterContainer.transform;
            OfflineSessionGrenade grenade = obj.AddComponent<OfflineSessionGrenade>();
            if (GameSession.Instance.IsOfflineSession)
            {
                grenade.sourceEntity = bot._bot;
            }

            grenade.Init(weapon.Settings.ProjectileSpeed.GetValue() * bot.transform.forward, null, weapon.WeaponScript, bot.ServerId);
        }
        else if (weaponDef.ShotType == ShotType.Hitscan)
        {
            AiSceneManager.Instance.OnGlobalThreatEvent(WorldEventType.WeaponFire, ThreatType.Enemy, AiSceneManager.Instance.Player, bot._bot.gameRoundObjectIndex, bot.transform.position);
        }
    }

    override protected void DisconnectClient()
    {
    }

    public override int ServerTimeInMS
    {
        get
        {
            return (int)(Time.time * 1000);
        }
    }

    public override bool AnyPwnPromptsInRange
    {
        get
        {
            bool result = false;
            foreach (var bot in BotPlayers)
            {
                result |= bot.Value.IsPwnable;
            }
            return result;
        }
    }

    public override void PwnAnyInRange()
    {
        foreach (var playerPair in BotPlayers)
        {

            if (!AiLocalPLayer.GetPlayersBeeingPwndList.Contains(playerPair.Value) && playerPair.Value.IsPwnable)
            {
                AiLocalPLayer.GetPlayersBeeingPwndList.Add(playerPair.Value);
            }
        }

        if (AiLocalPLayer.GetPlayersBeeingPwndList.Count > 0)
        {
            AiLocalPLayer.PlayPwn(AiLocalPLayer.GetPlayersBeeingPwndList[0]);
        }
    }
}
