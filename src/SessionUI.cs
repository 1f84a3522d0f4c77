/*
 * Runs the in-game HUD for one game session. Initialize builds a "UI" container holding a GUI
 * camera, HUD prefabs and the minimap, and collects the remaining views from UIManager's HUD
 * container. Each frame, Update reads InterfaceState, which picks one screen state by priority,
 * and uses it to set the visibility of each HUD piece, the minimap and the cursor lock. Server
 * events and chat arriving on Session.Client are decoded and routed to notification views or
 * signals. Other game code drives the many forwarding methods, most of which skip views that were
 * never found. The expected order is the constructor, then injection, then Initialize before
 * Update, and OnLeaveGameState for teardown.
 */
using System;
using System.Collections;
using ExitGames.Client.Photon;
using strange.extensions.context.api;
using Twitch;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ChatMessage = Twitch.DataContracts.ChatMessage;
using EventCode = Twitch.DataContracts.GameServer.EventCode;

public partial class SessionUI
{
	/// <summary>
	/// Set once by the constructor; every state query in InterfaceState and Update reads the
	/// session through this reference.
	/// </summary>
	protected GameSession Session;
	/// <summary>
	/// Master HUD switch that Update ANDs into the ammo, reticle, round info and minimap
	/// visibility, so setting it false hides them all on the next frame.
	/// </summary>
	public bool IsVisible = true;
	/// <summary>
	/// When true, InterfaceState reports PauseMenu ahead of most other states; OnRoundEnd clears it
	/// when a round ends.
	/// </summary>
	public bool PauseMenuVisible;
	/// <summary>
	/// Set by OnFocusChat; while true, Update turns off the reticle and, through usingReticle,
	/// stops forcing the cursor lock.
	/// </summary>
	public bool ChatInputVisible;

	/// <summary>
	/// Overwritten by every constructor call, so it always holds the most recently constructed
	/// SessionUI.
	/// </summary>
	public static SessionUI uglyInstance;

	private Camera guiLayerCamera;
	/// <summary>
	/// MapTexture and MiniMapBounds keep the last SetMapTexture arguments so that a call made
	/// before Initialize can be replayed once the minimap exists.
	/// </summary>
	private Texture2D MapTexture;
	private Rect MiniMapBounds = new Rect();
	/// <summary>
	/// Computed once from the session type. Offline sessions skip the pwn picker, the boosters and
	/// the scoreboard, and skip the whole online block of Update.
	/// </summary>
	private bool offlineSession;

	/// <summary>
	/// Becomes true only after Initialize has built every element and run HideAll.
	/// </summary>
	protected bool Initialized;

	[Inject]
	public GameSessionStartedSignal GameSessionStartedSignal { get; set; }
	[Inject]
	public ToggleUIVisibilitySignal ToggleUIVisibilitySignal { get; set; }
	[Inject]
	public IncomingMessageSignal IncomingMessageSignal { get; set; }
	[Inject]
	public FocusChatInputSignal FocusChatInputSignal { get; set; }
	[Inject]
	public ShowAlertMessageSignal ShowAlertMessageSignal { get; set; }
	/// <summary>
	/// Runs after injection, so FocusChatInputSignal is already set here; Deconstruct removes the
	/// same listener.
	/// </summary>
	[PostConstruct]
	public void PostConstruct()
	{
		FocusChatInputSignal.AddListener(OnFocusChat);
	}
	[Deconstruct]
	public void Deconstruct()
	{
		FocusChatInputSignal.RemoveListener(OnFocusChat);
	}

	public SessionUI(GameSession session)
	{
		this.Session = session;
		offlineSession = Session is OfflineGameSession;
		PauseMenuVisible = false;
		ChatInputVisible = false;

		uglyInstance = this;
	}

	/// <summary>
	/// The cursor lock is changed only while a session exists and has not failed. Update still
	/// rewrites Screen.lockCursor every frame, so this value lasts only until the next Update.
	/// </summary>
	public void OnFocusChat(bool focused)
	{
		ChatInputVisible = focused;
		if (GameSession.Instance != null && !GameSession.Instance.sessionFailed)
		{
			Screen.lockCursor = !focused;
		}
	}

    /// <summary>
    /// The checks run top to bottom and the first match wins. A failed session returns None before
    /// anything else. A dead local player with the pause menu open gets PauseMenu, not DeathScreen.
    /// An admin whose "Editor.HidePauseOverlay" pref is true skips PauseMenu and falls through to
    /// the checks below.
    /// </summary>
    public virtual InterfaceStates InterfaceState
    {
        get
        {
            if (Session.CurrentState == GameSessionState.GameSessionFailed)
            {
                return InterfaceStates.None;
            }
            if (PauseMenuVisible)
            {
				if (!CredentialsManager.Account.IsAdmin || !ClientPrefs.GetBool("Editor.HidePauseOverlay", false))
				{
					return InterfaceStates.PauseMenu;
				}
            }

            // strange load out state
            if(GunRangeManager.Instance != null && GunRangeManager.Instance.ChangingLoadout)
            {
                return InterfaceStates.GenericOverlay;
            }
			// RoundEnded and Lobby outrank spectating and death. A player who dies as the round
			// ends therefore sees EndOfRound.
			if (Session.CurrentRoundState == RoundState.StateEnum.RoundEnded || Session.CurrentRoundState == RoundState.StateEnum.Lobby)
			{
				return InterfaceStates.EndOfRound;
			}
			if (Session.Spectator != null)
			{
				return InterfaceStates.Spectating;
			}
			// DeathScreen applies only while the round is Playing; during other round states a
			// dead player falls through to the checks below.
			if (Session.LocalPlayer != null && Session.LocalPlayer.PlayerState == PlayerStates.Dead && Session.CurrentRoundState == RoundState.StateEnum.Playing)
			{
				return InterfaceStates.DeathScreen;
			}
			if (Session.LocalPlayer != null && Session.LocalPlayer.PlayerState == PlayerStates.Pwning)
			{
				return InterfaceStates.PwnProgress;
			}
			if (PwnPickerGUI != null && PwnPickerGUI.IsVisible)
			{
				return InterfaceStates.PwnPicker;
			}
			// This is the normal in-game state. Without a local player, or outside
			// GameplayStates.Playing, the result falls back to None.
			if (Session.GameplayState == GameplayStates.Playing && Session.LocalPlayer != null)
			{
				return InterfaceStates.Playing;
			}

			return InterfaceStates.None;
		}
	}

	private Camera UICamera
	{
		get
		{
			return guiLayerCamera;
		}
	}


	public void UpdateAccountName(Guid accountId, string newAccountName)
	{
		if (ScoreboardGUI != null)
		{
			ScoreboardGUI.UpdateAccountName(accountId, newAccountName);
		}
	}

    /// <summary>
    /// Handlers are attached only when the session has a client. GUIContainer must be created
    /// first, because every instantiated prefab below is parented to it.
    /// </summary>
    public virtual void Initialize()
    {
	    if (Session.Client != null)
	    {
		    Session.Client.EventReceived += TwitchClient_EventReceived;
		    Session.Client.ChatMessageReceived += TwitchClient_ChatReceived;
	    }

		GUIContainer = new GameObject("UI");

		var obj = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GUITexture/GUILayerCamera"));
		guiLayerCamera = obj.GetComponent<Camera>();
		obj.transform.parent = GUIContainer.transform;

		uiElementHUDRoot = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/UIElement/UI_Element HUD"));
		uiElementHUDRoot.transform.parent = GUIContainer.transform;

		// The HUD prefab must contain a child named "Minimap Fixed Overlay"; if it does not, Find
		// returns null and the GetComponent call throws.
		minimapFixedOverlay = uiElementHUDRoot.transform.Find("Minimap Fixed Overlay").GetComponent<UI_Element>();

	    // Views already present under UIManager's HUD container are looked up, not instantiated.
	    GetStrangeViews();

		//GUI textures..

		var cameraFlashObj = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GUITexture/CameraFlash"));
		cameraFlashObj.transform.parent = GUIContainer.transform;
		CameraFlashGUI = cameraFlashObj.GetComponent<UI_CameraFlash>();
		
		var watermarkObj = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GUITexture/Watermark"));
		watermarkObj.transform.parent = GUIContainer.transform;
		WatermarkGUI = watermarkObj.GetComponent<UI_Watermark>();

		if (!offlineSession)
		{
			var pwnPickerObj = (GameObject) UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/OnGUI/PwnPicker"));
			pwnPickerObj.transform.parent = GUIContainer.transform;
			// The pwn picker exists only for online sessions, so PwnPickerGUI stays null offline,
			// and InterfaceState and PlayerLoadoutChanged check it for null.
			PwnPickerGUI = pwnPickerObj.GetComponent<UI_PwnPicker>();
		}

		var pwnProgressObj = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GUITexture/PwnProgress"));
		pwnProgressObj.transform.parent = GUIContainer.transform;
		PwnProgressGUI = pwnProgressObj.GetComponent<UI_PwnProgress>();
		// PwnProgressGUI receives the session directly, unlike the other views.
		PwnProgressGUI.Session = Session;

		var minimapObj = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/Minimap/Minimap"));
		minimapObj.transform.parent = GUIContainer.transform;
		minimap = minimapObj.GetComponent<Minimap>();
		// Replays any texture stored by an earlier SetMapTexture call; with nothing stored,
		// SetMapTexture falls back to the test texture.
		SetMapTexture(MapTexture, MiniMapBounds);

		var alignmentObj = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/Minimap/Minimap Meshes"));
		alignmentObj.transform.parent = GUIContainer.transform;
		minimapAlignment = alignmentObj.GetComponent<MinimapAlignment>();
		// The alignment meshes need the minimap reference, so the minimap has to be created first.
		minimapAlignment.minimap = minimap;

		// ShowOnMinimap objects can register only after the minimap exists, which is why this loop
		// comes after it. FindObjectsOfType returns only active objects.
		UnityEngine.Object[] showOnMinimaps = UnityEngine.Object.FindObjectsOfType(typeof(ShowOnMinimap));
		foreach(ShowOnMinimap showOnMinimap in showOnMinimaps)
		{
			showOnMinimap.InitializeOnMinimapReady(Session);
		}

		var countdownObj = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GUITexture/Countdown Notification"));
		countdownObj.transform.parent = GUIContainer.transform;
		countdownUI = countdownObj.GetComponent<UI_Countdown>();

		// The root element component is added last, after every child element is already parented
		// under GUIContainer.
		GUIContainer.AddComponent<UI_RootElement>();

        // Starts with everything hidden, so nothing shows until the first Update chooses what is
        // visible.
        HideAll();
		Initialized = true;
	}

    /// <summary>
    /// Passing true to GetComponentInChildren also searches inactive objects, so views that start
    /// hidden are still found. A view that is absent stays null, and the forwarding methods below
    /// check for that.
    /// </summary>
    public void GetStrangeViews()
    {
        PlayerStatsGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_PlayerStats>(true);

		AmmoStatsGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_AmmoStats>(true);
		
		EndOfRoundScreen = UIManager.Instance.HUDContainer.GetComponentInChildren<EndOfRoundScreen>(true);
		
		DeathScreen = UIManager.Instance.HUDContainer.GetComponentInChildren<DeathScreen>(true);

		PauseScreenGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_PauseScreen>(true);

		BuffsGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_Buffs>(true);
		
		AwardNotificationGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_AwardNotifications>(true);

		PwnographyNotificationGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_PwnographyNotification>(true);

		RoundInfoGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_RoundInfo>(true);

		KillNotificationsGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_KillNotifications>(true);
		
		NotificationBannerGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_NotificationBanner>(true);

		ScopeOverlay = UIManager.Instance.HUDContainer.GetComponentInChildren<WeaponScopeOverlay>(true);

		PowerupBarGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_PowerupBar>(true);		
		
		TerminatorGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_Terminator>(true);
        
		ScoreboardGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_InGameScoreboard>(true);

        DurabilityWarningsGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_WeaponDurabilityWarnings>(true);

        if (!offlineSession)
        {
            BoostersGUI = UIManager.Instance.HUDContainer.GetComponentInChildren<UI_PlayerBoosters>(true);
        }
    }

    /// <summary>
    /// The arguments are stored before the minimap check, so a call made before Initialize is kept
    /// and applied later. With a null texture, the test texture covers a 200 by 200 world area
    /// centred on the origin, with x and y each running from -100 to 100.
    /// </summary>
    public void SetMapTexture(Texture2D tex = null, Rect bounds = new Rect())
	{
		MapTexture = tex;
		MiniMapBounds = bounds;

        if (minimap == null)
        {
            return;
        }

		if (MapTexture == null)
		{
			MapTexture = minimap.testMapTexture;
			MiniMapBounds = new Rect(-100, -100, 200, 200);
		}

		minimap.sameFloorThreshold = 5f;
		minimap.SetMap(MapTexture, MiniMapBounds);
	}

	/// <summary>
	/// HUD views are hidden through the signal, so any listener reacts. The minimap parts are set
	/// directly and checked for null first.
	/// </summary>
	public void HideAll()
	{
        ToggleUIVisibilitySignal.Dispatch(NavigableType.PlayerStats, false);
        ToggleUIVisibilitySignal.Dispatch(NavigableType.AmmoStats, false);
        ToggleUIVisibilitySignal.Dispatch(NavigableType.Buffs, false);
		ToggleUIVisibilitySignal.Dispatch(NavigableType.Terminator, false);
        ToggleUIVisibilitySignal.Dispatch(NavigableType.PowerupBar, false);
        ToggleUIVisibilitySignal.Dispatch(NavigableType.Scoreboard, false);
        ToggleUIVisibilitySignal.Dispatch(NavigableType.EndOfRoundScreen, false);
        ToggleUIVisibilitySignal.Dispatch(NavigableType.Boosters, false);

		if(minimap != null)
			minimap.IsVisible = false;
		if(minimapAlignment != null)
			minimapAlignment.IsVisible = false;
		if(minimapFixedOverlay != null)
			minimapFixedOverlay.IsVisible = false;
		
	}

    public virtual void OnGUI()
    {

    }

    /// <summary>
    /// InterfaceState is read once into states. usingReticle requires no chat input, no alert
    /// window, no tutorial mouse block, and a state of Playing, PwnProgress or Spectating.
    /// </summary>
    public virtual void Update()
    {
        InterfaceStates states = InterfaceState;
        bool usingReticle = !ChatInputVisible && !AlertWindow.IsVisible && !GameplayTutorialManager.IsBlockingMouseInput && (states == InterfaceStates.Playing || states == InterfaceStates.PwnProgress || states == InterfaceStates.Spectating);

        // The whole visibility block depends on AmmoStatsGUI; if it was not found, only the cursor
        // handling below runs.
        if (AmmoStatsGUI != null)
        {
			bool localPlayerZooming = Session.LocalPlayer != null && Session.LocalPlayer.EquippedWeapon != null && Session.LocalPlayer.EquippedWeapon.ScopeTexture != null && Session.LocalPlayer.IsZooming;
			bool localPlayerInGame = LocalPlayer.Instance != null && !LocalPlayer.Instance.IsDead;
            // Ammo shows only for a living local player in a Playing round who is not zoomed
            // through a scope. PauseMenu and PwnPicker are in the allowed list, so the ammo stays
            // up behind the pause overlay and the picker.
            AmmoStatsGUI.IsVisible = IsVisible && localPlayerInGame && Session.CurrentRoundState == RoundState.StateEnum.Playing && !localPlayerZooming && (states == InterfaceStates.Playing || states == InterfaceStates.PwnProgress || states == InterfaceStates.PwnPicker || states == InterfaceStates.PauseMenu);
            if (PlayerStatsGUI != null)
            {
                // Player stats, and below them the durability warnings, simply mirror the ammo
                // panel's visibility.
                PlayerStatsGUI.IsVisible = AmmoStatsGUI.IsVisible;
            }

            // The scoreboard follows the ShowScoreboard button while it is held. It is never shown
            // at end of round, in the pause menu, or offline.
            bool showScoreboard = (states != InterfaceStates.EndOfRound) && InputManager.GetButton(KeyId.ShowScoreboard) && !offlineSession && states != InterfaceStates.PauseMenu;

            if (Session.LocalPlayer != null && Session.LocalPlayer.EquippedWeapon != null)
            {
                // The reticle hides while the scoreboard key is held or the player is zooming, and
                // shows only in the Playing state.
                Session.LocalPlayer.EquippedWeapon.Reticle.IsVisible = IsVisible && usingReticle && states == InterfaceStates.Playing && !LocalPlayer.Instance.IsZooming && !showScoreboard;
            }
            PauseScreenGUI.IsVisible = states == InterfaceStates.PauseMenu;

			if (Session.LocalPlayer != null && Session.LocalPlayer.BlurEffect != null)
			{
				// The blur runs only behind the pause menu and the generic overlay.
				Session.LocalPlayer.BlurEffect.enabled = states == InterfaceStates.PauseMenu || states == InterfaceStates.GenericOverlay;
			}

            if (!offlineSession)
            {
                if (DurabilityWarningsGUI != null)
                {
                    DurabilityWarningsGUI.IsVisible = AmmoStatsGUI.IsVisible;
                }
                
				if(BoostersGUI != null)
				{
					// Boosters also appear whenever the pause menu flag is set, even when the ammo
					// panel is hidden.
					BoostersGUI.IsVisible = AmmoStatsGUI.IsVisible || PauseMenuVisible;
				}

				if(PowerupBarGUI != null)
				{
					// For online sessions the powerup bar is forced hidden on every frame.
					PowerupBarGUI.IsVisible = false;
				}
				RoundInfoGUI.IsVisible = IsVisible && (Session.GameplayState == GameplayStates.Playing || Session.GameplayState == GameplayStates.PreRound || Session.GameplayState == GameplayStates.Spectating) && (states == InterfaceStates.Playing || states == InterfaceStates.Spectating || states == InterfaceStates.PauseMenu || states == InterfaceStates.DeathScreen) && !localPlayerZooming && !offlineSession;

				// The scoreboard is updated only in these four states; in any other state, such as
				// EndOfRound, it keeps whatever visibility it last had.
				if (states == InterfaceStates.Playing || states == InterfaceStates.Spectating || states == InterfaceStates.PauseMenu || states == InterfaceStates.DeathScreen)
				{
					ScoreboardGUI.IsVisible = showScoreboard;
				}

				DeathScreen.IsVisible = states == InterfaceStates.DeathScreen;

				//The map toggle option is checked first, then we always hide the map on death
				bool minimapToggledOff = !ClientPrefs.GetBool("Minimap Visible", true) || !IsVisible || !Session.DisplayMinimap;
				// The minimap hides whenever the scoreboard is showing.
				bool tabDown = ScoreboardGUI.IsVisible;

				bool showMinimap = states == InterfaceStates.Playing && !minimapToggledOff && !tabDown && !localPlayerZooming;
				minimapAlignment.IsVisible = showMinimap;
				minimap.IsVisible = minimapAlignment.IsVisible;
				minimapFixedOverlay.IsVisible = minimapAlignment.IsVisible;
				// The overlay's IsVisible flag, its active state and its GUITexture are all kept
				// in step with the alignment mesh visibility.
				minimapFixedOverlay.gameObject.SetActive(minimapAlignment.IsVisible);
				if(minimapFixedOverlay.GetComponent<GUITexture>() != null)
					minimapFixedOverlay.GetComponent<GUITexture>().enabled = minimapAlignment.IsVisible;

				// Flips the saved preference. The new value takes effect next frame, because
				// minimapToggledOff was already read this frame.
				if (InputManager.GetButtonDown(KeyId.ToggleMinimapVisibility))
				{
					bool minimapVisible = ClientPrefs.GetBool("Minimap Visible", true);
					ClientPrefs.SetBool("Minimap Visible", !minimapVisible);
				}
			}
		}

		// The cursor lock is decided here every frame. A failed session always frees the cursor.
		if (usingReticle && !Session.sessionFailed)
		{
			//Hide cursor
			Screen.lockCursor = true;

            // Fixed stupid bug where if you died while tabbed out (ALT+TAB), when you tab back in
            // SOMETIMES, it would think that you're still using the UsingReticles path. Added else if
            // branch to handle this scenario better.
        }
		else if (Session.sessionFailed)
		{
			//Show cursor
			Screen.lockCursor = false;
		}
        else if (InterfaceState == InterfaceStates.DeathScreen)
		{
			// The cursor stays locked for the first 0.75 seconds after death and is then released.
			// For example, it is locked at 0.5 s and free at 1.0 s. This branch reads
			// InterfaceState again instead of using states.
			Screen.lockCursor = Session.LocalPlayer.SecondsPlayerHasBeenDead < 0.75f;
		}
		else
		{
			//Show cursor
			Screen.lockCursor = false;
		}
	}

	/// <summary>
	/// Server messages and quick chat become coloured alerts: server messages use the AdminWarn
	/// colour, quick chat uses SystemWarn. All other channels go to IncomingMessageSignal with the
	/// sender's id and name, unless the local profile ignores that sender.
	/// </summary>
	void TwitchClient_ChatReceived(ChatMessage message)
	{
		if (message.Channel == ChatMessageChannel.ServerMessage || message.Channel == ChatMessageChannel.QuickChat)
		{
			Color textColor;
			if (message.Channel == ChatMessageChannel.ServerMessage)
			{
				textColor = GlobalResources.GetGlobalResources().ChatColors.AdminWarn;
			}
			else
			{
				textColor = GlobalResources.GetGlobalResources().ChatColors.SystemWarn;
			}
			ShowAlertMessageSignal.Dispatch(message.Message, textColor);
		}
		else
		{
			if (ProfileManager.Profile != null && ProfileManager.Profile.Contacts.IgnoresById.ContainsKey(message.SenderId))
			{
				return;
			}
			Tuple2<Guid, string> sender = new Tuple2<Guid, string> { First = message.SenderId, Second = message.SenderName };
			this.IncomingMessageSignal.Dispatch(message.Channel, message.Message, sender);
		}
	}

	/// <summary>
	/// Every decode and dispatch runs inside the try. A failing event is logged with its code, the
	/// unwound exception details and each Exception.Data entry instead of being thrown back into
	/// the client's event dispatch.
	/// </summary>
	void TwitchClient_EventReceived(EventData eventData)
	{
		EventCode eventCode = (EventCode)eventData.Code;
		try
		{
			switch (eventCode)
			{
				case EventCode.NamePlateUpdate:
					// One nameplate setting from the server is applied to every remote player.
					var nameplateUpdate = DataContract.FromParams<NameplateUpdate>(eventData.Parameters);
					foreach (var remotePlayer in Session.RemotePlayers.Values)
					{
						remotePlayer.Nameplate.ServerSettings = nameplateUpdate.NameplateSetting;
					}
					break;
				case EventCode.AchievementProgressUpdate:
					var achievementProgressUpdate = CompactDataContract.FromParams<AchievementProgressUpdate>(eventData.Parameters);
					ProcessAchievementProgressUpdate(achievementProgressUpdate);
					break;
				case EventCode.QuestProgressUpdate:
					var questProgressUpdate = CompactDataContract.FromParams<QuestProgressUpdate>(eventData.Parameters);
					ProcessQuestProgressUpdate(questProgressUpdate);
					break;
				case EventCode.AwardReceived:
					var awardReceived = CompactDataContract.FromParams<AwardData>(eventData.Parameters);
					ProcessAwardReceived(awardReceived);
					break;
				case EventCode.RoundAwardLootReceived:
					var lootPackage = CompactDataContract.FromParams<LootPackage>(eventData.Parameters);
					ProcessRoundAwardLootReceived(lootPackage);
					break;
				// Every kill is added to the kill feed. Because of the else-if, a local player who
				// kills themselves gets only the death branch: the death screen is filled and
				// buffs are hidden, with no local kill notification.
				case EventCode.PlayerKilled:
					var playerKilled = DataContract.FromParams<PlayerKilled>(eventData.Parameters);

					if (KillNotificationsGUI != null)
					{
						KillNotificationsGUI.AddKillNotification(playerKilled.KillerPlayerId, playerKilled.DeadPlayerId, playerKilled.KillingWeaponId);
					}

					if (Session.LocalPlayer != null)
					{
						if (playerKilled.DeadPlayerId == Session.LocalPlayer.ServerId)
						{
							DeathScreen.Populate(playerKilled.KillerPlayerId, playerKilled.KillingWeaponId, playerKilled.KillerAccountId);
							BuffsGUI.Hide();
						}
						else if (playerKilled.KillerPlayerId == Session.LocalPlayer.ServerId)
						{
							string victimName = Session.GetPlayerName(playerKilled.DeadPlayerId);
							AwardNotificationGUI.AddLocalKillNotification(victimName, playerKilled.DamageFlags);
						}
					}
					break;
				// Without a countdown view the event is not even decoded. The local terminator
				// sees the full countdown. A remote terminator's name is shown with one second
				// less, so a countdown of 10 appears as 9. If no player matches the id, nothing is
				// shown.
				case EventCode.TerminatorChosen:
					if (countdownUI == null) { break; }
					var terminatorChosen = DataContract.FromParams<TerminatorChosen>(eventData.Parameters);
					if (Session.LocalPlayer != null && Session.LocalPlayer.ServerId == terminatorChosen.TerminatorId)
					{
						countdownUI.Show(LocDataManager.GetString(LocStrings.TerminatorYou), terminatorChosen.Countdowntime);
					}
					else
					{
						foreach (var remotePlayer in Session.RemotePlayers.Values)
						{
							if (remotePlayer.ServerId == terminatorChosen.TerminatorId)
							{
								countdownUI.Show(LocDataManager.FormatString(LocStrings.TerminatorOther, remotePlayer.AccountName), terminatorChosen.Countdowntime - 1);
								break;
							}
						}
					}
					break;
				// The rebalance countdown shows only when the event decodes and the countdown view
				// exists; otherwise a line is logged.
				case EventCode.RebalanceStart:
					var rebalanceEvent = DataContract.FromParams<RebalanceEvent>(eventData.Parameters);
					if (rebalanceEvent == null)
					{
						Debug.Log("re is null!");
						break;
					}
					else if (countdownUI != null)
						countdownUI.Show(LocDataManager.GetString(LocStrings.Rebalance_Countdown), rebalanceEvent.SecondsUntilRebalance);
					else
						Debug.Log("countdownUI is null!");
					break;

				// Round stats are only written to the log, one line per key and value.
				case EventCode.PlayerRoundStats:
					var playerRoundStats = CompactDataContract.FromParams<PlayerRoundStats>(eventData.Parameters);
					if (playerRoundStats == null)
					{
						Debug.LogWarning("RoundStats object is null.");
						break;
					}
					Debug.Log("Received round stats.");
					foreach (var stat in playerRoundStats.Stats)
					{
						Debug.Log("Stat: " + stat.Key + " Value: " + stat.Value);
					}
				break;
			}
		}
		catch (Exception e)
		{
			string message = "Failed to process EventCode: " + eventCode.ToString() + Environment.NewLine;
			message += e.UnwindExceptionDetails();
			foreach (DictionaryEntry pair in e.Data)
			{
				message += string.Format("  EXCEPTION.DATA[{0}]={1}{2}", pair.Key.ToString(), pair.Value.ToString(), Environment.NewLine);
			}
			Debug.LogError(message);
		}
	}

	/// <summary>
	/// Every award is shown as a notification and a reward banner. Multi-kill codes are mapped to
	/// counts from 1 (DOUBLE_KILL) to 10 (LEGENDARY_KILL), and any other code leaves the count at
	/// 0.
	/// </summary>
	public void ProcessAwardReceived(AwardData awardData)
	{
		if (AwardNotificationGUI != null)
		{
			AwardNotificationGUI.AddAwardNotification(awardData);
		}

		int multiKillCount = 0;
		if (awardData.AwardCode == GameplayAwardCodes.DOUBLE_KILL)
		{
			multiKillCount = 1;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.TRIPLE_KILL)
		{
			multiKillCount = 2;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.MEGA_KILL)
		{
			multiKillCount = 3;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.ULTRA_KILL)
		{
			multiKillCount = 4;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.MONSTER_KILL)
		{
			multiKillCount = 5;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.LUDICROUS_KILL)
		{
			multiKillCount = 6;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.TWITCH_KILL)
		{
			multiKillCount = 7;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.UNBELIEVABLE_KILL)
		{
			multiKillCount = 8;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.IMMORTAL_KILL)
		{
			multiKillCount = 9;
		}
		else if (awardData.AwardCode == GameplayAwardCodes.LEGENDARY_KILL)
		{
			multiKillCount = 10;
		}

		// These three award codes report MultiPwnFinished whether or not they also carry a
		// multi-kill count.
		if (awardData.AwardCode == GameplayAwardCodes.SMITE || awardData.AwardCode == GameplayAwardCodes.ARMAGEDDON || awardData.AwardCode == GameplayAwardCodes.CLUTCH_KILL)
		{
			SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.MultiPwnFinished);
		}

		NotificationBannerGUI.ShowReward(awardData);

		if (multiKillCount > 0)
		{
			NotificationBannerGUI.ShowMultiKill(multiKillCount);

			// A count of 1 plays the single Kill sound. Higher counts index KillStreaks at count
			// minus 2, so TRIPLE_KILL (2) uses index 0 and LEGENDARY_KILL (10) uses index 8; the
			// sound plays only when that index lies inside the array.
			if (multiKillCount == 1)
			{
				LocSoundPack.Instance.Kill.Play();
			}
			else if (multiKillCount >= 2 && (multiKillCount - 2) < LocSoundPack.Instance.KillStreaks.Length)
			{
				LocSoundPack.Instance.KillStreaks[multiKillCount - 2].Play();
			}
		}

		// Every multi-kill from TRIPLE_KILL upward reports MultiKillAchieved. Only LEGENDARY_KILL
		// reaches 10 and sets ACHIV_MULTIKILL.
		if (multiKillCount >= 2)
		{
			SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.MultiKillAchieved);
		}

		if (multiKillCount >= 10)
		{
			SingletonBehaviour<SteamAchivementHandler>.Instance.SetAchivementByName(SteamAchivementHandler.SteamAchivementNames.ACHIV_MULTIKILL);
		}
	}

	/// <summary>
	/// Decides whether the local player won and passes that to the end-of-round screen. In team
	/// games a missing local player counts as a win; otherwise the winning team is compared with
	/// the local team. In free-for-all the top player must be the local one.
	/// </summary>
	public void ProcessRoundAwardLootReceived(LootPackage lootPackage)
	{
		bool localPlayerWon = false;
		if (Session.IsTeamGame)
		{
			// Quick and dirty check (tho will fail on ties)
			if (Session.LocalPlayer == null)
			{
				localPlayerWon = true;
			}
			else
			{
				if (Session.ScoreboardData.GetWinningTeam() == Session.LocalPlayer.Team)
				{
					localPlayerWon = true;
				}
			}
		}
		else
		{
			if (Session.ScoreboardData.GetTopPlayer().IsLocalPlayer)
			{
				localPlayerWon = true;
			}
		}

		EndOfRoundScreen.DataBind(lootPackage, localPlayerWon);
	}

	public void ProcessAchievementProgressUpdate(AchievementProgressUpdate update)
	{
	}

	public void ProcessQuestProgressUpdate(QuestProgressUpdate update)
	{
	}

	/// <summary>
	/// Local messages are dispatched with a null sender, unlike chat received from the server.
	/// </summary>
	public void AddChatMessage(string message, ChatMessageChannel channel)
	{
		this.IncomingMessageSignal.Dispatch(channel, message, null);
	}

    /// <summary>
    /// Capture mode removes the Hud layer's bit from the UI camera's culling mask and adds the
    /// ScreenCapture bit; false reverses both. For example, if Hud were layer 8, the mask would
    /// lose bit value 256.
    /// </summary>
    public void ShowHudForCapture(bool bShow)
    {
		if (bShow)
		{
			ShowWatermark(true);
			UICamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Hud"));
			UICamera.cullingMask |= 1 << LayerMask.NameToLayer("ScreenCapture");
		}
		else
		{
			ShowWatermark(false);
			UICamera.cullingMask |= 1 << LayerMask.NameToLayer("Hud");
			UICamera.cullingMask &= ~(1 << LayerMask.NameToLayer("ScreenCapture"));
		}
    }

    public void ShowWatermark(bool bShow)
    {
        if (WatermarkGUI != null)
        {
            WatermarkGUI.IsVisible = bShow;
        }
    }

	public void ShowCameraFlash()
    {
        if (CameraFlashGUI != null)
        {
            CameraFlashGUI.IsVisible = true;
        }
    }

    /// <summary>
    /// Destroys every child of the HUD container, which includes the views collected by
    /// GetStrangeViews, then detaches the event handler and destroys the HUD root created in
    /// Initialize.
    /// </summary>
    public void OnLeaveGameState()
	{
        GameObjectUtilities.DestroyAllChildren(UIManager.Instance.HUDContainer);

		if (Session.Client != null)
		{
			Session.Client.EventReceived -= TwitchClient_EventReceived;
		}

		UnityEngine.Object.Destroy(uiElementHUDRoot);
    }

    public void PickupKillNotification(int playerId, short buffId)
    {
        if (KillNotificationsGUI != null)
        {
            KillNotificationsGUI.AddPickupNotification(playerId, buffId);
        }
    }

    /// <summary>
    /// While a buff is being added, award notifications are capped at 2; RemoveBuff raises the cap
    /// back to 4. Buff Id 301 shows TerminatorGUI here and hides it in RemoveBuff. TerminatorGUI is
    /// not checked for null.
    /// </summary>
    public void AddBuff(PlayerBuff buff)
    {
        if (BuffsGUI != null)
        {
            BuffsGUI.AddBuff(buff);
        }

        if (AwardNotificationGUI != null)
        {
            AwardNotificationGUI.UpdateMaxNotifications(2);
        }

		if( buff.Id == 301)
		{
			TerminatorGUI.IsVisible = true;
		}
    }

    public void RemoveBuff(PlayerBuff buff)
    {
        if (BuffsGUI != null)
        {
            BuffsGUI.RemoveBuff(buff);
        }

        if (AwardNotificationGUI != null)
        {
            AwardNotificationGUI.UpdateMaxNotifications(4);
        }
		if(buff.Id == 301)
		{
			TerminatorGUI.IsVisible = false;
		}
    }

    public void SetHealthAndArmor(int health, int maxHealth, int armor, int maxArmor)
    {
        if (PlayerStatsGUI != null)
        {
            PlayerStatsGUI.SetHealthAndArmor(health, maxHealth, armor, maxArmor);
        }
    }

    public void SetSprint(float percent, bool canSprint)
    {
        if (PlayerStatsGUI != null)
        {
            PlayerStatsGUI.SetSprint(percent, canSprint);
        }
    }

	public void setPowerupBarFill(float percent)
	{
		if(PowerupBarGUI != null)
		{
			PowerupBarGUI.SetPowerup(percent);
		}
	}

    public void SetAmmo(int roundsInMagazine, int remainingAmmo, int magCapacity)
    {
        if (AmmoStatsGUI != null)
        {
            AmmoStatsGUI.SetAmmo(roundsInMagazine, remainingAmmo, magCapacity);
        }
    }

    public void SetGrenadeType(GrenadeType grenadeType)
    {
        if (AmmoStatsGUI != null)
        {
            AmmoStatsGUI.SetGrenadeType(grenadeType);
        }
    }

    public void SetGrenadeQuantity(int quantity, int maxQuantity)
    {
        if (AmmoStatsGUI != null)
        {
            AmmoStatsGUI.SetGrenadeQuantity(quantity, maxQuantity);
        }
    }

    public void OnWeaponFired(WeaponSlots slot)
    {
        if (DurabilityWarningsGUI != null)
        {
            DurabilityWarningsGUI.OnFire(slot);
        }
    }

    /// <summary>
    /// LocalPlayer.Instance and its equipped weapon must be non-null here. The scope texture is
    /// swapped before the ammo and durability views are told about the change.
    /// </summary>
    public void OnWeaponChange()
    {
        this.SetScopeOverlayTexture(LocalPlayer.Instance.EquippedWeapon.ScopeTexture);

        if (AmmoStatsGUI != null)
        {
            AmmoStatsGUI.WeaponChanged();
        }
        
        if (DurabilityWarningsGUI != null)
        {
            DurabilityWarningsGUI.SetEquipped(LocalPlayer.Instance.CurrentWeaponSlot);
        }
    }

    public void OnWeaponLoadoutChanged()
    {
        if (DurabilityWarningsGUI != null)
        {
            DurabilityWarningsGUI.UpdateWeapons();
        }
    }
    

    public void ShowScopeOverlay(bool show)
    {
        if (ScopeOverlay != null)
        {
            ScopeOverlay.enabled = show;
        }
    }

    public void SetScopeOverlayTexture(Texture tex)
    {
        if (ScopeOverlay != null)
        {
            ScopeOverlay.SetScopeTexture(tex);
        }
    }

    public void UpdateConsumables()
    {
    }

    public void ResetConsumableCooldown(string consumableId)
    {
    }

    public void OnRoundStart(RoundState state)
    {
        if (RoundInfoGUI != null)
        {
            RoundInfoGUI.OnRoundStart(state);
        }
    }

    public void OnRoundSetup(RoundState state)
    {
        if (RoundInfoGUI != null)
        {
            RoundInfoGUI.OnRoundSetup(state);
        }
    }

    public void OnRoundCountdown(RoundState state)
    {
        if (RoundInfoGUI != null)
        {
            RoundInfoGUI.OnRoundCountdown(state);
        }
    }

    /// <summary>
    /// Only the RoundEnded transition closes the pause menu and notifies the end-of-round screen;
    /// RoundInfoGUI receives every call.
    /// </summary>
    public void OnRoundEnd(RoundState state)
    {
        if (state.NewState == RoundState.StateEnum.RoundEnded)
        {
            PauseMenuVisible = false;
            
            EndOfRoundScreen.OnRoundEnd();
        }

        if (RoundInfoGUI != null)
        {
            RoundInfoGUI.OnRoundEnd(state);
        }
    }

	public void OnItemDropped(DroppedItemTypes droppedItemType)
	{
		// Only BlackFriday and HolidayToken drops produce a banner; other drop types are ignored.
		if ((droppedItemType == DroppedItemTypes.BlackFriday) || (droppedItemType == DroppedItemTypes.HolidayToken))
		{
			NotificationBannerGUI.OnHolidayDrop();
		}
	}

    /// <summary>
    /// Only logs the map and game type; no view is updated.
    /// </summary>
    public void SetNextMapAndGameType(MapDefinition mapDef, string gameTypeName)
    {
        Debug.LogWarning("Databinding Map " + mapDef.DisplayName + " " + gameTypeName);
    }


    public void OnAwardAdded()
    {
	    
    }

    public void OnPlayerDied()
    {
	    
    }

    /// <summary>
    /// No slot is ever used; the method always returns false.
    /// </summary>
    public bool UseConsumableInSlot(int slotIndex)
    {
        return false;
    }

    public void UpdateConsumableSlots()
    {
    }

    public void SetExtraTimeForPwn(float overTime)
    {
		if (DeathScreen != null)
		{
			DeathScreen.SetExtraTimeForPwn(overTime);
		}
    }

    public void OnRespawn()
    {
    }

    /// <summary>
    /// Write-only property; setting it just forwards the value to the round info view when that
    /// view exists.
    /// </summary>
    public bool CarryingFlag
    {
        set
        {
            if (RoundInfoGUI != null)
            {
                RoundInfoGUI.SetCarryingFlag(value);
            }
        }
    }

    public void UpdateAnimProgress(float pwnProgress)
    {
		if (PwnProgressGUI != null)
		{
			PwnProgressGUI.UpdateProgress(pwnProgress);
		}
    }

    public void OnAnimSucceeded(string lastPlayersBeingPwned)
    {
		if (PwnProgressGUI != null)
		{
			PwnProgressGUI.PwnSucceeded(lastPlayersBeingPwned);
		}
    }

    public void CancelAnimProgress()
    {
        if (PwnProgressGUI != null)
        {
            PwnProgressGUI.PwnCancelled();
        }
    }

    /// <summary>
    /// The localized verb texts are assigned before the player names are set. The pwnography
    /// notification turns on only for accounts whose login method is LoginMethod.Twitch.
    /// </summary>
    public void SetPlayerPwned(string lastPlayersBeingPwned)
    {
		if (PwnProgressGUI != null)
		{
			PwnProgressGUI.pwningText = LocDataManager.GetString(LocStrings.VerbPwning);
			PwnProgressGUI.pwnSucceededText = LocDataManager.GetString(LocStrings.VerbPwned);
			PwnProgressGUI.pwnCancelledText = LocDataManager.GetString(LocStrings.Cancelled);
			PwnProgressGUI.SetPlayerNames(lastPlayersBeingPwned);

            if (CredentialsManager.Account.LoginMethod.Equals(LoginMethod.Twitch) && PwnographyNotificationGUI != null)
            {
                PwnographyNotificationGUI.TurnOn();
            }
		}
    }

    public void OnHeadshot()
    {
        if (NotificationBannerGUI != null)
        {
            NotificationBannerGUI.ShowHeadshot();
        }
    }

    public void OnNutshot()
    {
        if (NotificationBannerGUI != null)
        {
            NotificationBannerGUI.ShowNutshot();
        }
    }

    public void OnBackstab()
    {
        if (NotificationBannerGUI != null)
        {
            NotificationBannerGUI.ShowBackstab();
        }
    }

    public void OnKill()
    {
        if (NotificationBannerGUI != null)
        {
            NotificationBannerGUI.ShowKill();
        }
    }

    public Minimap GetMiniMap()
    {
		return minimap;
	}

	/// <summary>
	/// Before Initialize creates the minimap, the target is dropped rather than stored.
	/// </summary>
	public void SetMinimapCenterTarget(Minimap.MinimapTarget target)
	{
		if(minimap != null)
		{
			minimap.CenterTarget = target;
		}
	}

	/// <summary>
	/// Only online sessions have a pwn picker, so offline this does nothing.
	/// </summary>
	public void PlayerLoadoutChanged()
	{
		if (PwnPickerGUI != null)
		{
			PwnPickerGUI.LoadPwnIcons();
		}
	}
}
