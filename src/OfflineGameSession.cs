/*
 * Runs a single-player session that needs no server. The constructor registers it as
 * GameSession.Instance, and OnEnterGameState builds minimal settings and starts an asynchronous
 * scene load. On each update tick, OnUpdate drives a loading overlay until the load is done. It
 * then reads map settings, marks the session joined and playing, and builds the local player from
 * the profile loadout through CreateLocalPlayer and AddPlayerWeaponData. Projectile fire is
 * simulated locally with imposter objects, the tutorial level checks pwn prompts against dummy
 * players, and OnLeaveGameState tears down the player, the UI hooks and the static instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public partial class OfflineGameSession : GameSession
{
	/// <summary>
	/// Pairs an event name with the load fraction it belongs to. EventFired marks an entry as
	/// already reported.
	/// </summary>
	protected struct LevelLoadedEvent
	{
		public string Kontagent_Event;

		public float PercentageLoaded;

		public bool EventFired;
	}

	/// <summary>
	/// Thresholds rise in order from 0 to 0.9. Because the array is static, any EventFired value
	/// written into it is shared by all sessions.
	/// </summary>
	protected static OfflineGameSession.LevelLoadedEvent[] LevelLoadedEvents = new OfflineGameSession.LevelLoadedEvent[]
	{
		new OfflineGameSession.LevelLoadedEvent
		{
			Kontagent_Event = "tutorial_load_start",
			PercentageLoaded = 0f
		},
		new OfflineGameSession.LevelLoadedEvent
		{
			Kontagent_Event = "tutorial_load_25",
			PercentageLoaded = 0.25f
		},
		new OfflineGameSession.LevelLoadedEvent
		{
			Kontagent_Event = "tutorial_load_50",
			PercentageLoaded = 0.5f
		},
		new OfflineGameSession.LevelLoadedEvent
		{
			Kontagent_Event = "tutorial_load_75",
			PercentageLoaded = 0.75f
		},
		new OfflineGameSession.LevelLoadedEvent
		{
			Kontagent_Event = "tutorial_load_90",
			PercentageLoaded = 0.9f
		}
	};

	private string DisplayName;

	private bool isTutorial;

	/// <summary>
	/// Optional extra weapon given on top of the profile loadout. Null means the loadout alone.
	/// </summary>
	private WeaponDefinition TestingWeapon;

	public bool IsTutorial
	{
		get
		{
			return isTutorial;
		}
	}

	/// <summary>
	/// Leaves the level name, state and static instance unset.
	/// </summary>
	public OfflineGameSession()
	{
	}

	public OfflineGameSession(string levelName, string displayName, WeaponDefinition testingWeapon = null)
	{
		GameSession.Instance = this;
		this.levelName = levelName;
		DisplayName = displayName;
		GameType = GameTypes.DeathMatch;
		TestingWeapon = testingWeapon;
		// Tutorial mode depends only on an exact, case-sensitive match of the level name, and it
		// turns on the pwn-prompt checks below.
		isTutorial = (levelName == "Tutorial");
		AllowChat = false;
		CurrentState = GameSessionState.Startup;
		GameplayState = GameplayStates.None;
		ScoreboardData = new ScoreboardData();
		AllowFullScreenInWebPlayer = true;
		// Called last, so SessionUIRoot receives a session whose state, type and scoreboard are
		// already set.
		PrefabSingletonBehaviour<SessionUIRoot>.Instance.InitSession(this);
	}

	[PostConstruct]
	public void PostConstruct()
	{
		base.PostConstruct();
		// Sends an empty header to the loading overlay.
		LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			Header = string.Empty
		});
	}

	public override void OnEnterGameState()
	{
		// The session context view prefab is created and parented under the HUD container before
		// the level starts loading.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load(GameSessionContextView.PREFAB_PATH));
		GameObjectUtilities.AttachToParent(gameObject, UIManager.Instance.HUDContainer);
		// No server-provided variation exists offline, so a blank one is built with consumables
		// and the minimap off. The map definition carries only the display name given to the
		// constructor.
		Settings = new GameVariationDefinition();
		Settings.DisplayName = string.Empty;
		Settings.ImagePath = string.Empty;
		Settings.AllowConsumables = false;
		Settings.DisplayMinimap = false;
		mapDefinition = new MapDefinition();
		mapDefinition.DisplayName = DisplayName;
		CurrentState = GameSessionState.LoadingLevel;
		// The image is fetched only when a tutorial loading image is configured.
		// HandleMapImageLoaded may receive it after the level has already been joined.
		if (!string.IsNullOrEmpty(GlobalGameData.Data.GameSettings.TutorialLoadingImage))
		{
			WebTextureManager.GetWebTexture("GameImages/" + GlobalGameData.Data.GameSettings.TutorialLoadingImage, TextureFormat.ARGB32, null, HandleMapImageLoaded);
		}
		loadLevelProgress = 0f;
		processLevelProgress = 0f;
		try
		{
			// LoadSceneAsync returns at once, and OnUpdate polls levelLoadSync until isDone. If
			// starting the load throws, the session fails and the method returns before the
			// SessionUIRoot hooks run.
			levelLoadSync = SceneManager.LoadSceneAsync(levelName);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
			FailSession(LocDataManager.GetString(LocStrings.OfflineSessionFailed), false, true);
			return;
		}
		PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEnterGameState();
		PrefabSingletonBehaviour<SessionUIRoot>.Instance.HUD.ResetWorldOverlay();
	}

	public override void OnLeaveGameState()
	{
		base.OnLeaveGameState();
		Screen.lockCursor = false;
		if (LocalPlayer != null)
		{
			UnityEngine.Object.Destroy(LocalPlayer.gameObject);
		}
		LocalPlayer = null;
		PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnLeaveGameState();
		if (GameplayTutorialManager.Enabled)
		{
			GameplayTutorialManager.Instance.LeavingSession();
		}
		// Clears the static instance only if it still points here, so a session registered in the
		// meantime stays registered.
		if (GameSession.Instance == this)
		{
			GameSession.Instance = null;
		}
		// Detaching both callbacks means this session receives no further ticks or GUI calls after
		// leaving.
		OnUpdateSignal.RemoveListener(OnUpdate);
		OnGuiSignal.RemoveListener(OnGUI);
	}

	private void HandleMapImageLoaded(WebTexture webTexture)
	{
		if (Quitting)
		{
			return;
		}
		// Once the session is joined, a late-arriving image is not sent to the overlay.
		if (CurrentState != GameSessionState.JoinedSession)
		{
			LoadingOverlayBackgroundSignal.Dispatch(webTexture);
		}
	}

	public override string GetPlayerName(int playerId)
	{
		// Only the local player has a real name here. Any other id gets the generic localized
		// label. LocalPlayer must be set before this is called.
		if (playerId == LocalPlayer.ServerId)
		{
			return LocalPlayer.AccountName;
		}
		return LocDataManager.GetString(LocStrings.HUD_PlayerName);
	}

	public override void OnUpdate()
	{
		if (Quitting)
		{
			return;
		}
		// A fresh overlay object is built on each tick and dispatched only if one of the cases
		// below fills it.
		LoadingOverlayData loadingOverlayData = new LoadingOverlayData();
		switch (CurrentState)
		{
		case GameSessionState.DownloadingLevel:
			if (processLevelProgress > 0f)
			{
				loadingOverlayData.LargeLabel = LocDataManager.GetString(LocStrings.PROCESSING);
				loadingOverlayData.SmallLabel = LocDataManager.FormatString(LocStrings.PERCENT_COMPLETE, (int)(100f * processLevelProgress));
			}
			else
			{
				loadingOverlayData.LargeLabel = LocDataManager.GetString(LocStrings.PROCESSING);
				loadingOverlayData.SmallLabel = LocDataManager.FormatString(LocStrings.LOADING_COMPLETE_PERCENT, (int)(100f * loadLevelProgress));
			}
			loadingOverlayData.DebugLabel = "Downloading level...";
			// Downloading fills the first 80% of the bar, so a loadLevelProgress of 0.5 shows 0.4.
			loadingOverlayData.Percentage = loadLevelProgress * 0.8f;
			break;
		case GameSessionState.LoadingLevel:
			loadingOverlayData.LargeLabel = LocDataManager.GetString(LocStrings.PROCESSING);
			loadingOverlayData.SmallLabel = LocDataManager.GetString(LocStrings.WARMING_UP);
			loadingOverlayData.DebugLabel = "Opening map...";
			// Scene loading fills the last 20%: an async progress of 0.5 gives 0.8 + 0.1 = 0.9.
			loadingOverlayData.Percentage = 0.8f + ((levelLoadSync == null) ? 0f : (levelLoadSync.progress * 0.2f));
			if (levelLoadSync.isDone)
			{
				// The handle is dropped and the state moves to JoinedSession, so this setup block
				// runs only once.
				levelLoadSync = null;
				Debug.Log("OfflineGameSession: Level Loaded, Doing initial setup");
				// Map settings are read only now, because they come from an object inside the
				// loaded scene.
				MapSettings.Initialize();
				DoInitialLevelSetup();
				PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();
				Debug.Log("OfflineGameSession: Level Loaded, Joining Session");
				CurrentState = GameSessionState.JoinedSession;
				GameplayState = GameplayStates.Playing;
				CurrentRoundState = RoundState.StateEnum.Playing;
				Initialized = true;
				// The local player is created after the joined and playing states are set. The
				// started signal is sent last.
				CreateLocalPlayer();
				GameSessionStartedSignal.Dispatch(GameType);
			}
			break;
		}
		if (loadingOverlayData.HasData())
		{
			LoadingOverlaySetDataSignal.Dispatch(loadingOverlayData);
		}
		if (IsInServerGameSession)
		{
			ServerTimeController.Update();
		}
	}

	private void CreateLocalPlayer()
	{
		CreatePlayerResponse createPlayerResponse = new CreatePlayerResponse();
		// Range with int bounds excludes the upper bound, so with 3 spawns the index is 0, 1 or 2.
		SO_PlayerSpawn[] spawns = (SO_PlayerSpawn[])UnityEngine.Object.FindObjectsOfType(typeof(SO_PlayerSpawn));
		if (spawns.Length > 0)
		{
			int spawnIndex = UnityEngine.Random.Range(0, spawns.Length);
			createPlayerResponse.Position = spawns[spawnIndex].transform.position.ToTwitchVector();
			createPlayerResponse.LookAt = spawns[spawnIndex].transform.forward.ToTwitchVector();
		}
		else
		{
			Debug.LogWarning("Could not find a spawn point. Wtf?");
			createPlayerResponse.Position = new global::Twitch.Math.Vector3(0f, 1.4f, 100f);
			createPlayerResponse.LookAt = new global::Twitch.Math.Vector3(-1f, 0f, 0f);
		}
		createPlayerResponse.Health = 100;
		createPlayerResponse.FullHealth = 100;
		createPlayerResponse.CurrentWeaponSlot = WeaponSlots.Primary;
		// Each call writes into the loadout field for that weapon's own slot. If two ids share a
		// slot, the later call wins.
		AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
		AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID);
		AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID);
		AddPlayerWeaponData(createPlayerResponse, ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID);
		// The testing weapon is added last and replaces the loadout weapon in its slot. The player
		// starts holding it unless it is a grenade, in which case Primary stays selected.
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

	private void AddPlayerWeaponData(CreatePlayerResponse createPlayer, string weaponId)
	{
		PlayerWeaponData playerWeaponData = new PlayerWeaponData();
		playerWeaponData.WeaponID = weaponId;
		// Owned weapons use the mods attached in the profile, and mods missing from the weapon
		// definition are logged and skipped. Mods are keyed by category, so a later mod in the
		// same category overwrites an earlier one.
		if (ProfileManager.Profile.Weapons.ByID.ContainsKey(weaponId))
		{
			var weapon = ProfileManager.Profile.Weapons.ByID[weaponId];
			foreach (string item in weapon.AttachedMods.Values)
			{
				WeaponModDefinition value = null;
				if (!weapon.Definition.Mods.TryGetValue(item, out value))
				{
					Debug.LogError("Weapon: " + weaponId + " has unknown mod: " + item);
					continue;
				}
				playerWeaponData.Mods[value.ModCategory] = value.Id;
			}
		}
		else
		{
			// Weapons not in the profile get only the definition's mods flagged IncludeWithWeapon.
			WeaponDefinition weaponDefinition = GlobalGameData.Data.GetWeaponByID(weaponId);
			List<WeaponModDefinition> list = (from o in weaponDefinition.Mods.Values
				where o.IncludeWithWeapon == true
				select o).ToList();
			foreach (WeaponModDefinition item2 in list)
			{
				playerWeaponData.Mods[item2.ModCategory] = item2.Id;
			}
		}
		// The slot is looked up in WeaponsByID, which must contain weaponId. A slot outside these
		// four cases leaves the loadout unchanged.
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

	public override void SendWeaponFireToServer(global::Twitch.Math.Vector3 position, global::Twitch.Math.Vector3[] rays, WeaponFireFlags[] shotFlags, WeaponDefinition weaponDef)
	{
		// Only projectile shots are simulated here. Other shot types, and the rays and shotFlags
		// arguments, are not used.
		if (weaponDef.ShotType == ShotType.Projectile)
		{
			WeaponScript weaponInSlot = global::LocalPlayer.Instance.GetWeaponInSlot(weaponDef.Slot);
			if (weaponInSlot == null)
			{
				Debug.LogWarning("Unable to find loadout data for weapon: " + weaponDef.Id);
				return;
			}
			// The projectile prefab name comes from the weapon's settings. An empty name means
			// there is nothing to spawn.
			string value = weaponInSlot.Settings.ProjectilePrefab.GetValue();
			if (string.IsNullOrEmpty(value))
			{
				Debug.LogWarning("No projectile prefab defined for weapon: " + weaponDef.Id);
				return;
			}
			Object original = ResourceBundle.Load("Prefabs/Server Objects/Imposters/Projectiles/" + value);
			Vector3 position2 = default(Vector3);
			position2.x = position.X;
			position2.y = position.Y;
			position2.z = position.Z;
			// The imposter spawns at the given position with the gun camera's rotation and is
			// parented under ImposterContainer.
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position2, LocalPlayer.GunCamera.transform.rotation);
			gameObject.transform.parent = ImposterContainer.transform;
			OfflineSessionGrenade offlineSessionGrenade = gameObject.AddComponent<OfflineSessionGrenade>();
			// Velocity is projectile speed times the main camera's forward unit vector. For
			// example, a speed of 20 gives a vector of length 20 along the view direction.
			offlineSessionGrenade.Init(weaponInSlot.Settings.ProjectileSpeed.GetValue() * base.LocalPlayer.MainCamera.transform.forward, weaponInSlot, null, 0);
		}
	}

	/// <summary>
	/// With no connection offline, there is nothing to disconnect.
	/// </summary>
	protected override void DisconnectClient()
	{
	}

	public override void Quit()
	{
		// The Quitting flag turns repeat calls into no-ops. OnUpdate and HandleMapImageLoaded also
		// check it and stop work once quitting begins.
		if (!Quitting)
		{
			Quitting = true;
			GoToGameStateSignal.Dispatch(new GameStateMainMenuData(null));
		}
	}

	public override bool AnyPwnPromptsInRange
	{
		get
		{
			if (isTutorial)
			{
				// Dummy players are found once and cached in players. Dummies created after that
				// are not picked up.
				if (players == null)
				{
					players = UnityEngine.Object.FindObjectsOfType<DummyRemotePlayer>().ToList();
				}
				bool flag = false;
				// True if at least one dummy is pwnable. An empty list gives false.
				foreach (DummyRemotePlayer current in players)
				{
					flag |= current.IsPwnable;
				}
				return flag;
			}
			return false;
		}
	}

	public override void PwnAnyInRange()
	{
		// Outside the tutorial this does nothing. Inside it, it only fills the dummy cache if the
		// cache is still null.
		if (isTutorial)
		{
			if (players == null)
			{
				players = UnityEngine.Object.FindObjectsOfType<DummyRemotePlayer>().ToList();
			}
		}
	}
}
