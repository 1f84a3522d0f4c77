/*
 * Runs one client's life inside a multiplayer game session. It connects and authenticates,
 * reserves a seat, reads the session info, loads the scene, joins, and then creates the local
 * player or a spectator. Progress is held in CurrentState: OnEnterGameState starts the connection,
 * each TwitchClient response moves the state on by one step (GameAuthenticate, then
 * ReserveSession, then RequestSessionInfo, then the async scene load), and OnUpdate finishes the
 * load and calls JoinSession. Once joined, OnUpdate pumps the client, runs a 50 ms client tick,
 * resyncs server time every five seconds and releases imposter events whose timestamps have come
 * due. Photon operation responses and events go to the player, imposter, map-object and scoreboard
 * tables, while OnGUI turns CurrentState into loading-overlay progress. Any failure goes through
 * FailSession, whose popup leads to the main menu or the login state, and the static Instance
 * points at the session that is currently active.
 */
using EventCode = Twitch.DataContracts.GameServer.EventCode;
using OpCode = Twitch.DataContracts.GameServer.OpCode;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;
using System.Runtime.CompilerServices;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Model.Popup;
using Twitch.Client.Shared.Signals;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

public partial class GameSession : GameStateBase
{
    /// <summary>
    /// Filled through [Inject] property injection, which can only happen after the object is
    /// constructed, so none of these are used in the constructors or in Initialize. The signals
    /// below carry every overlay, popup and game-state change this class makes.
    /// </summary>
    [Inject]
    public HomeServerManager HomeServerManager { get; set; }

    /// <summary>
    /// Dispatched once the session info has been accepted, just after the overlay header is set to
    /// the game variation's display name.
    /// </summary>
    [Inject]
    public LoadingOverlayHintSignal LoadingOverlayHintSignal { get; set; }

    [Inject]
    public LoadingOverlayHideSignal LoadingOverlayHideSignal { get; set; }

    /// <summary>
    /// Receives the map portrait texture while the session is still loading, and receives null from
    /// OnCancelDownload to clear the background.
    /// </summary>
    [Inject]
    public LoadingOverlayBackgroundSignal LoadingOverlayBackgroundSignal { get; set; }

    /// <summary>
    /// OnGUI dispatches fresh progress data on this signal every GUI pass while a loading state has
    /// labels to show.
    /// </summary>
    [Inject]
    public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

    /// <summary>
    /// Used for every exit: to the main menu from Quit, a round Shutdown or a permission update; to
    /// the Steam login state from QuitAndReconnect; and to a new GameSession after a ChangeSession
    /// or a scene mismatch on join.
    /// </summary>
    [Inject]
    public GoToGameStateSignal GoToGameStateSignal { get; set; }

    /// <summary>
    /// Dispatched once, right after the join succeeds and the loading overlay has been hidden.
    /// </summary>
    [Inject]
    public MemoryCleanupSignal MemoryCleanupSignal { get; set; }

    /// <summary>
    /// Dispatched with GameType after the scene has loaded and JoinSession has been sent.
    /// </summary>
    [Inject]
    public GameSessionStartedSignal GameSessionStartedSignal { get; set; }

    /// <summary>
    /// Carries system chat lines, such as the map-change notice and the game-data refresh notices.
    /// </summary>
    [Inject]
    public IncomingMessageSignal IncomingMessageSignal { get; set; }

    /// <summary>
    /// FailSession uses this to show its error dialog, and the dialog's callback then leaves the
    /// session.
    /// </summary>
    [Inject]
    public PopupSignal PopupSignal { get; set; }


    /// <summary>
    /// Static handle to the active session. Initialize and OnEnterGameState both set it.
    /// OnLeaveGameState clears it only while it still points at this object, so a newer session
    /// that has already taken over keeps its handle.
    /// </summary>
    public static GameSession Instance;

    /// <summary>
    /// Connection and loading phase. It drives the LoadingLevel branch of OnUpdate and the progress
    /// shown by OnGUI, and it gates the join, session-info and create-player responses, each of
    /// which fails the session if it arrives in the wrong state.
    /// </summary>
    public GameSessionState CurrentState;

    /// <summary>
    /// What the local participant is doing inside the joined session. The round Shutdown handler
    /// compares it with "&lt;", so the declared order of GameplayStates values is part of the
    /// logic.
    /// </summary>
    public GameplayStates GameplayState;

    /// <summary>
    /// Last round state received from a RoundState event. AllowKicking requires this to be Active.
    /// </summary>
    public RoundState.StateEnum CurrentRoundState;

    /// <summary>
    /// Count of each award code earned this round. AddAward fills it, and OnRoundStart clears it
    /// for non-spectators.
    /// </summary>
    public Dictionary<GameplayAwardCodes, int> awardsEarnedThisRound = new Dictionary<GameplayAwardCodes, int>();

    /// <summary>
    /// A Time.time value set by OnRoundEnd: the current time plus the seconds remaining in the
    /// round-end state.
    /// </summary>
    public float timeNextRoundStarts;

    public DateTime TimestampRoundStarted = DateTime.Now;

    /// <summary>
    /// Account ids muted by this client. The list is emptied each time the session enters its game
    /// state.
    /// </summary>
    public List<Guid> mutedPlayersForThisSession = new List<Guid>();

    /// <summary>
    /// Accumulator for the fixed 50 ms client tick in OnUpdate. It always stays below 0.05 after a
    /// tick is taken.
    /// </summary>
    private float timeSinceLastClientUpdate;

    /// <summary>
    /// Countdown to the next server timestamp fetch. It starts at 0, so the first update after the
    /// join fetches immediately.
    /// </summary>
    private float secondsTillNextServerTimeSync;

    private const float SecondsBetweenTimeSync = 5f;

    /// <summary>
    /// Scene name taken from the session info and passed to LoadSceneAsync. The join response's
    /// scene is compared with it to detect a mismatch.
    /// </summary>
    protected string levelName;
    protected MapDefinition mapDefinition;
    /// <summary>
    /// OnGUI reads these two progress fractions while in DownloadingLevel. Processing progress
    /// takes the label when it is positive, but the bar follows loadLevelProgress.
    /// </summary>
    protected float loadLevelProgress;
    protected float processLevelProgress;
    /// <summary>
    /// The async scene load, polled by OnUpdate while in LoadingLevel. It is set to null once the
    /// load is done, so the post-load setup runs exactly once.
    /// </summary>
    protected AsyncOperation levelLoadSync;
    /// <summary>
    /// Latched to true the first time either progress value passes one half, and not cleared in
    /// this class.
    /// </summary>
    protected bool levelLoadedHalfway;
    /// <summary>
    /// Once set, OnUpdate stops after pumping the client, OnGUI draws nothing, and most callbacks
    /// return early. Quit and QuitAndReconnect use it to act only once.
    /// </summary>
    public bool Quitting;

    /// <summary>
    /// Each SendCommand request takes the next id from this counter and stores its callback under
    /// that id in commandCallbacks. The SendCommand response finds the callback by id, invokes it
    /// with the server's Handled flag, and removes the entry.
    /// </summary>
    private int nextCommandId;
    private Dictionary<int, Action<bool>> commandCallbacks = new Dictionary<int, Action<bool>>();

    public ScoreboardData ScoreboardData;

    /// <summary>
    /// Account id and name of each remote player removed by a RemoveRemotePlayer event.
    /// PeerLeftSession carries only the account id and uses this list to name the player who left;
    /// it removes the matching entry.
    /// </summary>
    private List<Tuple2<Guid, string>> recentlyRemovedPlayers = new List<Tuple2<Guid, string>>();

    /// <summary>
    /// Mirrors the number of scoreboard entries for Steam rich presence. It is reset to 0 on join
    /// and refreshed on score updates and player removals.
    /// </summary>
    public int playerCount;


    /// <summary>
    /// An imposter event held back because its server timestamp is still ahead of the client
    /// simulation time.
    /// </summary>
    private class DelayedEvent
    {
        public int TimeStamp;
        public EventCode EventCode;
        public CompactDataContract Data;
        public DelayedEvent(int timeStamp, EventCode eventCode, CompactDataContract data)
        {
            TimeStamp = timeStamp;
            EventCode = eventCode;
            Data = data;
        }
    }

    /// <summary>
    /// FIFO of held imposter events. OnUpdate stops at the first entry still in the future, so
    /// later entries wait behind it even if they are due. For example, with stamps 1000 then 900
    /// and client time 950, neither is released until time 1000.
    /// </summary>
    private Queue<DelayedEvent> DelayedEvents = new Queue<DelayedEvent>();

    /// <summary>
    /// Peers known to be in the session, keyed in practice by AccountId. An entry is added or
    /// updated on PeerJoinedSession and removed when that account's local or remote player is
    /// created or when the peer leaves.
    /// </summary>
    public List<PeerJoinedSession> PeersInLimbo = new List<PeerJoinedSession>();

    private string serverIP;

    private Guid sessionID;

    private TwitchClient client;

    /// <summary>
    /// The map announced by the last MapChange event. It is null when that map is the one already
    /// loaded.
    /// </summary>
    public MapDefinition ChangingToMap;

    public bool AllowChat = true;

    /// <summary>
    /// Last username sent to the server. It is reset to empty on entering the session, so the first
    /// queued update after authentication is always sent.
    /// </summary>
    private string lastSteamUsername = string.Empty;

    /// <summary>
    /// Chains to the parameterless constructor so the lookup tables exist first. It then stores the
    /// client, spectator flag and password before Initialize runs, because Initialize only creates
    /// a TwitchClient when none was passed in and then subscribes its handlers on whichever client
    /// it ends up with.
    /// </summary>
    public GameSession(string serverIP, Guid sessionID, TwitchClient client = null, bool IsSpectator = false, string password = null)
        : this()
    {
        this.client = client;
        isSpectator = IsSpectator;
        Password = password;
        Initialize(serverIP, sessionID);
    }

    /// <summary>
    /// Creates the id-keyed tables that event handling and DoInitialLevelSetup fill: remote players
    /// and imposters by server id, dropped items by item id, and map objects by client id.
    /// </summary>
    public GameSession()
    {
        RemotePlayers = new Dictionary<int, RemotePlayer>();
        Imposters = new Dictionary<int, Imposter>();
        DroppedItems = new Dictionary<int, DroppedItem>();
        MovingPlatforms = new Dictionary<int, SO_MovingPlatform>();
        JumpPads = new Dictionary<int, SO_JumpPad>();
        GrenadeLaunchers = new Dictionary<int, SO_GrenadeLauncher>();
        Teleporters = new Dictionary<int, SO_Teleporter>();
        CapturePoints = new Dictionary<int, SO_CapturePoint>();
        Destructibles = new Dictionary<int, SO_Destructible>();
    }

    /// <summary>
    /// Makes this the current Instance, sets the states to Startup and None, and resets the
    /// failure, disconnect and authentication flags. It wires the client's callbacks and stores the
    /// server address and session id that OnEnterGameState will use. No connection is started here.
    /// </summary>
    private void Initialize(string serverIP, Guid sessionID)
    {
        Instance = this;
        CurrentState = GameSessionState.Startup;
        GameplayState = GameplayStates.None;
        if (client == null)
        {
            client = new TwitchClient();
        }
        ScoreboardData = new ScoreboardData();
        client.Connected += TwitchClient_Connected;
        client.ConnectFailed += TwitchClient_ConnectFailed;
        client.Disconnected += TwitchClient_Disconnected;
        client.ServerCommandReceived += TwitchClient_ServerCommandReceived;
        client.JoinedSession += TwitchClient_JoinedSession;
        client.OperationResponseReceived += TwitchClient_OperationResponseReceived;
        client.EventReceived += TwitchClient_EventReceived;
        this.serverIP = serverIP;
        this.sessionID = sessionID;
        timeSinceLastClientUpdate = 0f;
        AllowFullScreenInWebPlayer = true;
        sessionFailed = false;
        lastDisconnectData = null;
        isAuthenticated = false;
        queuedUsernameUpdateBroadcast = false;
        // Must run before SessionUIRoot.Instance is dereferenced on the next line.
        PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();
        SessionUIRoot.Instance.InitSession(this);
    }

    /// <summary>
    /// Moves the session into GameSessionFailed: frees the cursor, hides the loading overlay and
    /// session UI, and logs the message. When displayPopup is true, the dialog's OK button leaves
    /// the session. With displayPopup false, as for a duplicate-login disconnect, the session stays
    /// failed and nothing here navigates away.
    /// </summary>
    protected void FailSession(string failMessage, bool quitApplication = false, bool displayPopup = true)
    {
        sessionFailed = true;
        // Releases the locked gameplay cursor so the error dialog can be clicked.
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        CurrentState = GameSessionState.GameSessionFailed;
        GameplayState = GameplayStates.None;
        LoadingOverlayHideSignal.Dispatch();
        SessionUIRoot.Instance.SetState(SessionUIStates.NONE, false);
        Debug.LogError("FailSession (quit=" + quitApplication + "): " + failMessage);
        if (displayPopup)
        {
            PopupSignal.Dispatch(new ErrorDialogData()
            {
                TitleText = LocDataManager.GetString(LocStrings.Error_Title),
                BodyText = failMessage,
                OkButtonText = LocDataManager.GetString(LocStrings.Dialog_Ok),
                Callback = type =>
                {
                    // quitApplication true leads to the Steam login state through
                    // QuitAndReconnect, and false leads to the main menu through Quit. Both do
                    // nothing if Quitting is already set.
                    if (quitApplication)
                    {
                        QuitAndReconnect();
                    }
                    else
                    {
                        Quit();
                    }
                }
            }, true);
        }
    }

    /// <summary>
    /// Runs when the game state machine switches to this session. It resets per-session username
    /// and mute state, replaces the UI context view, and then either connects or, when the client
    /// is already connected (for example a TwitchClient handed to the constructor), goes straight
    /// to authentication. After that it hooks the browser close handler and the Steam user
    /// listener.
    /// </summary>
    public override void OnEnterGameState()
    {
        Instance = this;

        isAuthenticated = false;
        queuedUsernameUpdateBroadcast = false;
        lastSteamUsername = string.Empty;

        mutedPlayersForThisSession.Clear();

        // clean up all views
        var views = UIManager.Instance.UICamera.GetComponentsInChildren<strange.extensions.context.impl.ContextView>();
        // DestroyImmediate removes the old context views at once, not at the end of the frame, so
        // they are gone before the new view is instantiated below in the same call.
        foreach (var view in views)
        {
            Debug.LogWarning("Destroying View " + view.gameObject.name);
            GameObject.DestroyImmediate(view.gameObject);
        }

        // Create view for new context
        var viewPrefab = ResourceBundle.Load(GameSessionContextView.PREFAB_PATH);
        var view1 = (GameObject)GameObject.Instantiate(viewPrefab);
        GameObjectUtilities.AttachToParent(view1, UIManager.Instance.HUDContainer);

        Debug.Log("GameSession: Connecting to server: " + serverIP);
        LoggingUtilities.ExternalLog("GameSession OnEnterGameState: Connecting to server: " + serverIP);
        CurrentState = GameSessionState.ConnectingToServer;
        // When the client is not yet connected, the Connected callback does the authentication
        // step later; when it is already connected, that step is taken right here.
        if (client.State != TwitchClient.ConnectionStates.Connected)
        {
            client.Connect(serverIP, TwitchClient.GAME_SESSION_PORT_STRING);
        }
        else
        {
            LoggingUtilities.ExternalLog("Attempting to authenticate photon");
            CurrentState = GameSessionState.Authenticating;
            client.Authenticate(CredentialsManager.Token);
        }
        HookBrowserClose();

        // The Steam listener only raises a flag. The actual name-change request is sent from
        // OnUpdate once the session has authenticated.
        SteamManager.Instance.OnUserUpdatedEvent.AddListener(OnSteamUserUpdated);
        
        SessionUIRoot.Instance.OnEnterGameState();
    }

    private void OnSteamUserUpdated(SteamManager.SteamFriendUserInfo userData)
    {
        queuedUsernameUpdateBroadcast = true;
    }

    /// <summary>
    /// Sets the host page's onbeforeunload to OnApplicationQuit through Application.ExternalEval,
    /// so closing the browser page runs the disconnect path. UnHookBrowserClose sets it back to
    /// null.
    /// </summary>
    protected void HookBrowserClose()
    {
        Application.ExternalEval(@"window.onbeforeunload = OnApplicationQuit;");
    }

    protected void UnHookBrowserClose()
    {
        Application.ExternalEval(@"window.onbeforeunload = null;");
    }

    /// <summary>
    /// Hides the overlay, clears its background by passing null, and returns to the main menu
    /// through Quit.
    /// </summary>
    protected void OnCancelDownload()
    {
        LoadingOverlayHideSignal.Dispatch();
        LoadingOverlayBackgroundSignal.Dispatch(null);
        Quit();
    }

    /// <summary>
    /// Tears the session down. It disconnects, unhooks the browser close, destroys the game objects
    /// of the local player, remote players, imposters and dropped items, and empties those tables.
    /// The map-object tables are only emptied, since their objects belong to the loaded scene.
    /// </summary>
    public override void OnLeaveGameState()
    {
        Debug.Log("Calling base OnLeaveGameState.");
        base.OnLeaveGameState();

        LoggingUtilities.ExternalLog("GameSession::OnLeaveGameState");

        // This cache is static on RemotePlayer, so it would outlive this session unless it is
        // cleared here.
        RemotePlayer.cachedPwnSounds.Clear();

        DisconnectClient();

        UnHookBrowserClose();

        if (LocalPlayer != null)
        {
            GameObject.Destroy(LocalPlayer.gameObject);
        }
        LocalPlayer = null;

        foreach (KeyValuePair<int, RemotePlayer> it in RemotePlayers)
        {
            GameObject.Destroy(it.Value.gameObject);
        }
        RemotePlayers.Clear();
        recentlyRemovedPlayers.Clear();

        foreach (KeyValuePair<int, Imposter> it in Imposters)
        {
            GameObject.Destroy(it.Value.gameObject);
        }
        Imposters.Clear();

        foreach (KeyValuePair<int, DroppedItem> it in DroppedItems)
        {
            GameObject.Destroy(it.Value.gameObject);
        }
        DroppedItems.Clear();

        MovingPlatforms.Clear();
        JumpPads.Clear();
        Teleporters.Clear();
        GrenadeLaunchers.Clear();

        // Clears the static handle only if no newer session has already replaced it.
        if (Instance == this)
        {
            Instance = null;
        }

        SessionUIRoot.Instance.OnLeaveGameState();
    }

    public override void OnApplicationQuit()
    {
        DisconnectClient();
    }

    /// <summary>
    /// Runs the disconnect handler with UserDisconnect first, so a pending PreDisconnectEvent or a
    /// custom disconnect message still ends in FailSession. With neither, UserDisconnect shows
    /// nothing. It then unsubscribes the connection callbacks before calling client.Disconnect.
    /// </summary>
    protected virtual void DisconnectClient()
    {
        TwitchClient_Disconnected(TwitchClient.DisconnectReason.UserDisconnect);
        client.Connected -= TwitchClient_Connected;
        client.ConnectFailed -= TwitchClient_ConnectFailed;
        client.Disconnected -= TwitchClient_Disconnected;
        client.Disconnect();
    }

    /// <summary>
    /// Per-frame work, in a fixed order: the pending username broadcast, client.Update, then
    /// (unless quitting) the scoreboard update, the scene-load check, the joined-session tick and
    /// time sync, and finally the release of due imposter events.
    /// </summary>
    public override void OnUpdate()
    {
        // Update user steam username there is a difference from our local name
        if (isAuthenticated && queuedUsernameUpdateBroadcast)
        {
            // The request is sent only if the Steam name differs from the last one sent. The flag
            // is cleared either way, so one Steam event leads to at most one request.
            var localUsername = SteamManager.Instance.UserData.Username;
            if (localUsername != lastSteamUsername)
            {
                lastSteamUsername = localUsername;
                var request = new AccountNameChangedRequest();
                request.newAccountName = SteamManager.Instance.UserData.Username;
                Client.CallOperation(OpCode.AccountNameChanged, request, true);
            }

            queuedUsernameUpdateBroadcast = false;
        }

        // The client is pumped before the Quitting check, so network traffic is still serviced
        // while the session is shutting down.
        if (client != null)
        {
            client.Update();
        }
        if (Quitting) return;

        if(ScoreboardData != null)
        {
            ScoreboardData.Update();
        }

        switch (CurrentState)
        {
            case GameSessionState.DownloadingLevel:
                break;

            case GameSessionState.LoadingLevel:
                {
                    // A LoadingLevel state without an async operation is only logged, and the same
                    // check repeats on the next frame.
                    if (levelLoadSync == null)
                    {
                        Debug.Log("levelLoadSync for GameSession " + mapDefinition.DisplayName + " == null");
                        break;
                    }

                    // When the scene finishes loading, the operation is cleared first so this
                    // block runs once. It then initializes the map settings, deactivates an object
                    // named TDMode if the scene has an active one, registers the scene objects,
                    // and sends JoinSession. CurrentState must already be JoiningSession when the
                    // join response arrives, or TwitchClient_JoinedSession fails the session.
                    if (levelLoadSync.isDone)
                    {
                        levelLoadSync = null;
                        Debug.Log("GameSession: Level Loaded, Doing initial setup");
                        MapSettings.Initialize();
                        if(GameObject.Find("TDMode"))
                        {
                            GameObject.Find("TDMode").gameObject.SetActive(false);
                        }

                        DoInitialLevelSetup();

                        PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();

                        CurrentState = GameSessionState.JoiningSession;
                        Debug.Log("Setting CurrentState to JoiningSession for GameSession " + mapDefinition.DisplayName);
                        // Joins as a spectator or as a player, matching the mode used for the seat
                        // reservation.
                        client.JoinSession(SessionID, isSpectator ? SessionJoinMode.Spectator : SessionJoinMode.Player);
                        Initialized = true;
                        Debug.Log("GameSession: Level Loaded, Joining Session");

                        GameSessionStartedSignal.Dispatch(GameType);
                        SessionUIRoot.Instance.OnGameSessionStarted(this.GameType);
                    }
                    break;
                }
        }

        // The fixed tick and the time sync run only in JoinedSession.
        if (IsInServerGameSession)
        {
            // Frame time is capped at 0.05 s, and at most one tick runs per frame, with the
            // leftover carried over. For example, at 0.03 s frames the accumulator goes 0.03, 0.06
            // (tick, 0.01 left), 0.04, 0.07 (tick, 0.02 left). A 0.2 s hitch gives one tick, and
            // the missing time is not caught up.
            float ClientTickDeltaTime = Time.deltaTime;
            if (ClientTickDeltaTime > 0.05f)
            {
                ClientTickDeltaTime = 0.05f;
            }

            timeSinceLastClientUpdate += ClientTickDeltaTime;

            if (timeSinceLastClientUpdate >= 0.05f)
            {
                timeSinceLastClientUpdate -= 0.05f;
                ClientTickUpdate();
            }

            // The countdown uses the real, uncapped deltaTime. A fetch runs roughly every five
            // seconds once the session is joined, and only when a client exists.
            secondsTillNextServerTimeSync -= Time.deltaTime;
            if (secondsTillNextServerTimeSync <= 0.0f)
            {
                if (client != null)
                {
                    client.Peer.FetchServerTimestamp();
                }
                secondsTillNextServerTimeSync = SecondsBetweenTimeSync;
            }

            ServerTimeController.Update();
        }

        // Client time is read once, so every event released in this pass is compared against the
        // same moment.
        int ClientTime = ClientSimulationTimeInMS;
        while (DelayedEvents.Count > 0)
        {
            if (DelayedEvents.Peek().TimeStamp > ClientTime)
            {
                break;
            }

            DelayedEvent delayedEvent = DelayedEvents.Dequeue();
            switch (delayedEvent.EventCode)
            {
                case EventCode.CreateImposter:
                    {
                        CreateImposter createImposter = delayedEvent.Data as CreateImposter;
                        ProcessCreateImposter(createImposter);
                    }
                    break;
                case EventCode.UpdateImposterActions:
                    {
                        UpdateImposterActions updateImposterActions = delayedEvent.Data as UpdateImposterActions;
                        ProcessUpdateImposterActions(updateImposterActions);
                    }
                    break;
                case EventCode.RemoveImposter:
                    {
                        RemoveImposter removeImposter = delayedEvent.Data as RemoveImposter;
                        ProcessRemoveImposter(removeImposter);
                    }
                    break;
            }

        } // while (DelayedEvents.Count > 0)
    } // OnUpdate()

    /// <summary>
    /// Each GUI pass builds fresh overlay data for the current connection phase and maps the phases
    /// onto one bar. Connecting shows 0, authenticating 0.05, requesting info 0.1, downloading 0.1
    /// to 0.8, loading the scene 0.8 to 0.95, and joining 0.95. It also draws the optional
    /// per-player timing panel.
    /// </summary>
    public override void OnGUI()
    {
        if (Quitting) return;

        LoadingOverlayData loadingData = new LoadingOverlayData();

        // Major Connection States:
        switch (CurrentState)
        {
            case GameSessionState.ConnectingToServer:
                {
                    loadingData.Header = string.Empty;
                    loadingData.LargeLabel = LocDataManager.GetString(LocStrings.Menu_MainMenu_JoiningGame);
                    loadingData.SmallLabel = LocDataManager.GetString(LocStrings.Upload_Connecting);
                    loadingData.DebugLabel = "Connecting to server...";
                    loadingData.Percentage = 0.0f;
                }
                break;
            case GameSessionState.Authenticating:
                {
                    loadingData.LargeLabel = LocDataManager.GetString(LocStrings.Menu_MainMenu_JoiningGame);
                    loadingData.SmallLabel = LocDataManager.GetString(LocStrings.Upload_Authenticating);
                    loadingData.DebugLabel = "Authenticating...";
                    loadingData.Percentage = 0.05f;
                }
                break;

            case GameSessionState.RequestingSessionInfo:
                {
                    loadingData.LargeLabel = LocDataManager.GetString(LocStrings.Menu_MainMenu_JoiningGame);
                    loadingData.SmallLabel = LocDataManager.GetString(LocStrings.Upload_InfoRequesting);
                    loadingData.DebugLabel = "Requesting session info...";
                    loadingData.Percentage = 0.1f;
                }
                break;

            case GameSessionState.DownloadingLevel:
                {
                    // A positive processing progress replaces the download label, showing the
                    // processing fraction as a whole percentage; otherwise the label shows the
                    // download percentage.
                    if (processLevelProgress > 0.0f)
                    {
                        loadingData.LargeLabel = LocDataManager.GetString(LocStrings.Menu_MainMenu_JoiningGame);
                        loadingData.SmallLabel = LocDataManager.FormatString(LocStrings.Upload_ProcessingGameSession, (int) (100.0f * processLevelProgress));
                        loadingData.DebugLabel = "Downloading level...";
                    }
                    else
                    {
                        loadingData.LargeLabel = LocDataManager.GetString(LocStrings.Menu_MainMenu_JoiningGame);
                        loadingData.SmallLabel = LocDataManager.FormatString(LocStrings.Upload_Status, (int) (100.0f * loadLevelProgress));
                        loadingData.DebugLabel = "Downloading level...";
                    }

                    if (processLevelProgress > 0.5f || loadLevelProgress > 0.5f)
                    {
                        if (!levelLoadedHalfway)
                        {
                            levelLoadedHalfway = true;
                        }
                    }

                    // For example, loadLevelProgress 0.5 gives 0.1 + 0.35 = 0.45 on the bar.
                    loadingData.Percentage = 0.1f + 0.7f*loadLevelProgress;
                }
                break;

            case GameSessionState.LoadingLevel:
                {
                    loadingData.LargeLabel = LocDataManager.GetString(LocStrings.Menu_MainMenu_JoiningGame);
                    loadingData.SmallLabel = LocDataManager.GetString(LocStrings.Upload_Processing);
                    loadingData.DebugLabel = "Opening map...";
                    // For example, scene-load progress 0.6 gives 0.8 + 0.09 = 0.89. Before the
                    // operation exists, the bar sits at 0.8.
                    loadingData.Percentage = 0.8f + (levelLoadSync == null ? 0.0f : levelLoadSync.progress*0.15f);
                }
                break;

            case GameSessionState.JoiningSession:
                {
                    loadingData.LargeLabel = LocDataManager.GetString(LocStrings.Menu_MainMenu_JoiningGame);
                    loadingData.SmallLabel = LocDataManager.GetString(LocStrings.Upload_Loading);
                    loadingData.DebugLabel = "Joining session...";
                    loadingData.Percentage = 0.95f;
                }
                break;
            case GameSessionState.JoinedSession:
                {

                }
                break;


        }

        // Data is dispatched only when HasData reports content, so states that set no labels here,
        // such as JoinedSession or Startup, send nothing.
        if (loadingData.HasData())
        {
            LoadingOverlaySetDataSignal.Dispatch(loadingData);
        }

        // DEBUG STATS
        if (debugStatsVisible)
        {
            List<RemotePlayer> validPlayers = RemotePlayers.Values.ToList();

            float debugWidth = 450.0f;
            // The panel is 30 px plus 17 px per remote player, centred horizontally and 150 px
            // from the top. For example, four players give a height of 98 px.
            float debugHeight = 30 + validPlayers.Count * (14 + 3);
            GUI.BeginGroup(new Rect(Screen.width * 0.5f - debugWidth * 0.5f, 150, debugWidth, debugHeight));

            GUI.Box(new Rect(0, 0, debugWidth, debugHeight), string.Empty);
            GUI.Box(new Rect(0, 0, debugWidth, debugHeight), string.Empty);

            GUI.Label(new Rect(5, 5, debugWidth - 10, 20), "Client Sim Time: " + ClientSimulationTimeInMS);
            for (int i = 0; i < validPlayers.Count; ++i)
            {
                RemotePlayer remotePlayer = validPlayers[i];
                int lastHistoryTimestamp = remotePlayer.PositionHistory.LastTimestamp;
                // Compares client simulation time with each player's newest position sample.
                // Because client time runs 200 ms behind server time, a sample up to 200 ms ahead
                // counts as normal. For example, a sample at 10100 with client time 10000 gives
                // -100, shown as Interpolating. A value above MaxExtrapolationTimeInMS is shown as
                // too old.
                int elapsedSinceLastUpdate = ClientSimulationTimeInMS - lastHistoryTimestamp;

                
                string debugText = String.Format("ClientTime - LastUpdate = {1} : ", lastHistoryTimestamp, elapsedSinceLastUpdate);
                if (elapsedSinceLastUpdate < -200)
                {
                    debugText += "Msgs from the future?!?!";
                    GUI.color = new Color(0.8f, 0.2f, 0.8f);
                }
                else if (elapsedSinceLastUpdate <= 0)
                {
                    debugText += "Interpolating";
                    GUI.color = new Color(0.2f, 1.0f, 0.2f);
                }
                else
                {
                    if (elapsedSinceLastUpdate <= Vector3HistorySet.MaxExtrapolationTimeInMS)
                    {
                        debugText += "Extrapolating";
                        GUI.color = new Color(1.0f, 1.0f, 0.2f);
                    }
                    else
                    {
                        debugText += "State Data is too old";
                        GUI.color = new Color(1.0f, 0.2f, 0.2f);
                    }
                }
                
                GUI.Label(new Rect(5, 22 + (14 + 3) * i, 100, 20), remotePlayer.AccountName );
                GUI.Label(new Rect(110, 22 + (14 + 3) * i, debugWidth - 120, 20), debugText);
            }
            // Restores white so the tint of the last row does not carry into later GUI drawing.
            GUI.color = new Color(1.0f, 1.0f, 1.0f);

            GUI.EndGroup();
        }


    } // OnGUI()

    #region Steam
    /// <summary>
    /// Builds the Steam status text as map name, variation name, then players over maximum, such as
    /// "MapName - ModeName 6/12". It needs mapDefinition and Settings to be set.
    /// </summary>
    public string GetSteamStatusString()
    {
        return string.Format("{0} - {1} {2}/{3}", mapDefinition.DisplayName, Settings.DisplayName, playerCount, Settings.MaxPlayers);
    }
    /// <summary>
    /// Builds the launch argument a Steam friend uses to join: "-joinfriend" followed by server IP,
    /// session id and this account's id, separated by slashes.
    /// </summary>
    public string GetSteamConnectString()
    {
        return string.Format("-joinfriend {0}/{1}/{2}", ServerIP, SessionID, ProfileManager.Profile.AccountId);
    }

    /// <summary>
    /// Publishes joinable data to Steam only when the map, variation name, a positive player count,
    /// a positive player limit, a server IP and a non-empty session id are all present. Otherwise
    /// it leaves whatever Steam already has.
    /// </summary>
    public void UpdateSteamRichPresence()
    {
        var hasMapDefinition = (mapDefinition != null);
        var hasSteamSettings = (Settings != null);
        var hasDisplayName = hasSteamSettings && !string.IsNullOrEmpty(Settings.DisplayName);
        var hasPlayers = playerCount > 0;
        var hasMaxPlayers = hasSteamSettings && Settings.MaxPlayers > 0;
        var hasNetInfo = !string.IsNullOrEmpty(ServerIP) && SessionID != Guid.Empty;

        if(hasMapDefinition && hasSteamSettings && hasDisplayName && hasPlayers && hasMaxPlayers && hasNetInfo)
        {
            // Update Steam overlay info
            SteamManager.Instance.SetFriendsJoinableData(GetSteamStatusString(), GetSteamConnectString());
        }
    }
    #endregion

    #region Twitch Callbacks

    /// <summary>
    /// Connection established: switch to Authenticating and send the credentials token. The reply
    /// arrives as the GameAuthenticate operation response.
    /// </summary>
    public void TwitchClient_Connected()
    {
        if (Quitting) return;

        LoggingUtilities.ExternalLog("Attempting to authenticate photon");
        CurrentState = GameSessionState.Authenticating;
        client.Authenticate(CredentialsManager.Token);

        UpdateSteamRichPresence();
    }

    public void TwitchClient_ConnectFailed(TwitchClient.ConnectionFailureReason reason)
    {
        FailSession(LocDataManager.GetDisconnectMessage(DisconnectReasonCode.Unknown, null, null, reason));
    }

    /// <summary>
    /// Set by a PreDisconnectWarning event and used once by the next Disconnected callback, which
    /// then clears it.
    /// </summary>
    private PreDisconnectEvent lastDisconnectData = null;

    /// <summary>
    /// Clears the Steam joinable data on every disconnect, then picks one failure message. The
    /// server's pre-disconnect reason comes first, with no popup for DuplicateLogin. Next comes the
    /// client's custom disconnect message. Last comes any reason other than UserDisconnect. A plain
    /// user disconnect with none of these shows nothing.
    /// </summary>
    public void TwitchClient_Disconnected(TwitchClient.DisconnectReason reason)
    {
        SteamManager.Instance.ClearFriendsJoinableData();

        if (lastDisconnectData != null)
        {
            Debug.LogErrorFormat("Game session disconnected: {0} {1} {2}", reason, lastDisconnectData.Reason, lastDisconnectData.ExtraInfo);

            FailSession(LocDataManager.GetDisconnectMessage(lastDisconnectData.Reason, lastDisconnectData.ExtraInfo),
                false, lastDisconnectData.Reason != DisconnectReasonCode.DuplicateLogin);

            lastDisconnectData = null;
        }
        else if (!string.IsNullOrEmpty(client.CustomDisconnectMessage))
        {
            Debug.LogErrorFormat("Game session disconnected: {0} {1}", reason, client.CustomDisconnectMessage);

            FailSession(client.CustomDisconnectMessage);
        }
        else if (reason != TwitchClient.DisconnectReason.UserDisconnect)
        {
            Debug.LogErrorFormat("Game session disconnected: {0}", reason);

            FailSession(LocDataManager.GetDisconnectMessage(DisconnectReasonCode.Unknown, null, reason));
        }
    }

    public void TwitchClient_ServerCommandReceived(string command)
    {
    }

    /// <summary>
    /// Handles the join reply. The session must be in JoiningSession and the response must be
    /// Success, or the session fails. If the server's scene differs from the loaded level, a new
    /// GameSession for the same server and session is started instead. Otherwise the state becomes
    /// JoinedSession and PreRound, the overlay is hidden, memory cleanup and the round-started
    /// achievement run, and a player or spectator is created.
    /// </summary>
    public void TwitchClient_JoinedSession(Guid sessionID, JoinSessionResponse response)
    {
        if (Quitting) return;

        playerCount = 0;

        if (CurrentState != GameSessionState.JoiningSession)
        {
            FailSession(LocDataManager.GetString(LocStrings.Error_NotJoiningSession));
            return;
        }

        if (response.Code != JoinSessionResponseCode.Success)
        {
            Debug.LogError("Failed to join session. Response Code = " + response.Code);
            FailSession(LocDataManager.GetString(LocStrings.Error_NeverReceivedSessionInfo));
            return;
        }

        if (levelName != response.TwitchScene)
        {
            Debug.LogWarning(@"Level of joined session does not match this level! this.levelName = " + levelName + " twitchScene = " + response.TwitchScene);
            // Starting a fresh session state reloads everything from the session info, so the next
            // attempt loads the scene the server reported.
            GoToGameStateSignal.Dispatch(new GameStateGameSessionData(serverIP, sessionID, null, false, null));
            return;
        }
        CurrentState = GameSessionState.JoinedSession;
        GameplayState = GameplayStates.PreRound;
        LoadingOverlayHideSignal.Dispatch();
        MemoryCleanupSignal.Dispatch();

        // Kick off Map Achivements
        SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.RoundStarted, null);

        SingletonBehaviour<BetaAnalytics>.Instance.PrepairAnalyticsData("load_match", string.Format("{0} : {1}", this.GameType.ToString(), this.levelName), null);

        if (isSpectator)
        {
            CreateSpectator();
        }
        else
        {
            CreatePlayer();
        }
    }

    /// <summary>
    /// Once set, later calls to the parameterless CreatePlayer send nothing for the rest of this
    /// object's life.
    /// </summary>
    private bool CreatePlayerRequestSent = false;

    private void CreatePlayer()
    {
        // Server tick may already happen while we are setting up, so lets prevent sending a create player request to the server
        if (!CreatePlayerRequestSent)
        {
            CreatePlayerRequestSent = true;
            GameplayState = GameplayStates.PlayerCreationRequested;
            // The request carries no data. The reply is handled by the OpCode.CreatePlayer branch,
            // which calls the overload below.
            client.CallOperation(OpCode.CreatePlayer, true);
        }
    }

    /// <summary>
    /// Builds the local player from the server's reply. It instantiates the prefab at the given
    /// position facing LookAt, parents it under ServerObjectContainer (which DoInitialLevelSetup
    /// must already have created), binds it to the server object, shows it, and then lets each
    /// existing remote player refresh what it takes from the local player.
    /// </summary>
    protected void CreatePlayer(CreatePlayerResponse createPlayer)
    {
        var position = Vector3Utilities.ToUnityVector(createPlayer.Position);
        var lookAt = Vector3Utilities.ToUnityVector(createPlayer.LookAt);

        GameObject prefab = ResourceBundle.Load("Prefabs/Server Objects/Players/LocalPlayer") as GameObject;
        GameObject localPlayer = (GameObject)GameObject.Instantiate(prefab, position, Quaternion.LookRotation(lookAt));
        localPlayer.transform.parent = ServerObjectContainer.transform;
        this.LocalPlayer = localPlayer.GetComponent<LocalPlayer>();

        LocalPlayer.AccountName = CredentialsManager.Account.AccountName;
        LocalPlayer.BindToServerObject(createPlayer);

        LocalPlayer.IsVisible = true;
        LoadingOverlayHideSignal.Dispatch();

        foreach (var remotePlayer in RemotePlayers.Values)
        {
            remotePlayer.UpdateLocalPlayerDependencies();
        }

        // When chat is muted, a system line tells the player how to see player messages again.
        if(SessionUIRoot.Instance != null && SessionUIRoot.Instance.Chat != null)
        {
            if(SessionUIRoot.Instance.Chat.ChatIsMuted)
            {
                var chatCanvas = SessionUIRoot.Instance.Chat;
                var chatMessage = new ChatMessage()
                {
                    Channel = ChatMessageChannel.System,
                    Message = "Chat is muted. Use /unmutechat to see player messages.",
                };
                chatCanvas.AddMessage(chatMessage);
            }
        }
    }

    /// <summary>
    /// Creates the spectator camera at most once. It sits 200 units above the origin and looks
    /// straight down. The LocalPlayer prefab is loaded only to read the post-process set of its
    /// main and gun cameras, which is applied to the single spectator camera for both roles. The
    /// map's default set is then applied over it.
    /// </summary>
    private void CreateSpectator()
    {
        if (Spectator != null)
        {
            return;
        }

        Vector3 position = new Vector3(0.0f, 200.0f, 0.0f);
        Vector3 lookAt = new Vector3(0.0f, -1.0f, 0.0f);
        GameObject prefab = ResourceBundle.Load("Prefabs/Server Objects/Players/Spectator") as GameObject;
        GameObject spectatorGameObject = (GameObject)GameObject.Instantiate(prefab, position, Quaternion.LookRotation(lookAt));
        spectatorGameObject.transform.parent = ServerObjectContainer.transform;

        Camera camera = spectatorGameObject.GetComponent<Camera>();

        Spectator = spectatorGameObject.GetComponent<Spectator>();
        SessionUIRoot.Instance.SetState(SessionUIStates.SPECTATING, false);
        GameplayState = GameplayStates.Spectating;

        LocalPlayer dummyLocalPlayer = ResourceBundle.Load("Prefabs/Server Objects/Players/LocalPlayer", typeof(LocalPlayer)) as LocalPlayer;
        PostProcessEffectSet postEffectSet = LocalPlayerCameraPostProcess.GetMainAndGunCameraEffectSet(dummyLocalPlayer.MainCamera, dummyLocalPlayer.GunCamera);
        postEffectSet.ApplyToCameras(camera, camera, true);

        MapSettings.DefaultPostProcessEffectSet.ApplyToCameras(camera, camera, false);
    }

    /// <summary>
    /// Marks the local player as playing and, if the scoreboard already has an entry for it with a
    /// different team, updates that team. LocalPlayer must not be null here.
    /// </summary>
    public void OnRespawn()
    {
        GameplayState = GameplayStates.Playing;

        // If not already updated, sync local player with scoreboard 
        if (ScoreboardData.PlayerScores.ContainsKey(LocalPlayer.ServerId))
        {
            if (ScoreboardData.PlayerScores[LocalPlayer.ServerId].Team != LocalPlayer.Team)
            {
                ScoreboardData.UpdatePlayerTeam(LocalPlayer.ServerId, LocalPlayer.Team);
            }
        }
    }

    /// <summary>
    /// Respawns only when a local player exists and the game variation allows respawns.
    /// </summary>
    public void RespawnRequested()
    {
        if (LocalPlayer != null && AllowRespawn)
        {
            LocalPlayer.Respawn();
        }
    }

    /// <summary>
    /// Set by FailSession and cleared by Initialize.
    /// </summary>
    public bool sessionFailed { get; protected set; }
    /// <summary>
    /// Becomes true when the GameAuthenticate response arrives, and gates the username broadcast in
    /// OnUpdate.
    /// </summary>
    private bool isAuthenticated = false;
    private bool queuedUsernameUpdateBroadcast = false;
    /// <summary>
    /// The game variation in effect, set from the session info. The rule properties at the end of
    /// this class read it without a null check, so they need the session info to have been accepted
    /// first.
    /// </summary>
    public GameVariationDefinition Settings;

    /// <summary>
    /// Handles the session info reply. The session must be in RequestingSessionInfo, the return
    /// code must be 0, and a free slot must exist for the join mode. It then records the scene,
    /// map, game type, session type and game variation, shows the overlay header and hint, requests
    /// the loading images, and starts the async scene load that OnUpdate watches.
    /// </summary>
    public void TwitchClient_SessionInfoResponseReceived(short returnCode, SessionInfoResponse response)
    {
        LoggingUtilities.ExternalLog("TwitchClient_SessionInfoResponseReceived");

        if (Quitting) return;

        if (CurrentState != GameSessionState.RequestingSessionInfo)
        {
            FailSession(LocDataManager.GetString(LocStrings.Error_NeverRequestedSessionInfo));
            return;
        }

        if (returnCode != 0)
        {
            FailSession(LocDataManager.GetString(LocStrings.Error_NeverReceivedSessionInfo));
            return;
        }

        if (isSpectator)
        {
            // Capacity is checked against the slots for the chosen mode. For example, MaxPlayers
            // 12 with NumPlayers 12 fails a player join, while a spectator join only looks at the
            // spectator counts.
            if (response.NumSpectators >= response.MaxSpectators)
            {
                FailSession(LocDataManager.GetString(LocStrings.Error_NeverReceivedSessionInfo));
                return;
            }
        }
        else
        {
            if (response.NumPlayers >= response.MaxPlayers)
            {
                FailSession(LocDataManager.GetString(LocStrings.Error_NeverReceivedSessionInfo));
                return;
            }
        }

        levelName = response.TwitchScene;
        // The scene id must be a key in MapsByID; an unknown id makes the indexer throw
        // KeyNotFoundException.
        mapDefinition = GlobalGameData.Data.MapsByID[levelName];
        GameType = response.GameType;
        SessionType = response.SessionType;
        // A VariationId of 0, or one not in the table, falls back to the first entry that
        // GameVariationsByID enumerates.
        if (response.VariationId != 0 && GlobalGameData.Data.GameVariationsByID.ContainsKey(response.VariationId))
        {
            Settings = GlobalGameData.Data.GameVariationsByID[response.VariationId];
        }
        else
        {
            LoggingUtilities.ExternalLog(@"Error: Could not find game variation with id of " + response.VariationId);
            LoggingUtilities.ExternalLog(@"Defaulting to Id: 0");
            Settings = GlobalGameData.Data.GameVariationsByID.First().Value;
        }
        Debug.Log("SessionInfoResponse received. AllowConsumables = " + response.AllowConsumables + " ForceRespawn = " + response.ForceRespawn);
        Debug.Log("GameSession: Session Info [Map=" + response.TwitchScene + "][GameType=" + GameType + "][DisplayName=" + GameTypeDisplayName + "][Players=" + response.NumPlayers + "][Connections=" + response.NumConnections + "] [AllowRespawns=" + AllowRespawn + "][AllowPickups=" + AllowPickups + "][AllowConsumables=" + AllowConsumables + "][DisplayMinimap=" + DisplayMinimap + "] [ForceRespawn=" + ForceRespawn + "]");

        // The server's values for ForceRespawn and AllowConsumables replace the variation's own
        // values.
        Settings.ForceRespawn = response.ForceRespawn;
        Settings.AllowConsumables = response.AllowConsumables;

        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
        {
            Header = GameTypeDisplayName
        });
        LoadingOverlayHintSignal.Dispatch();

        // The portrait image is always requested; the in-game map image is requested only when the
        // map defines one. Both callbacks ignore results that arrive after quitting.
        WebTextureManager.GetWebTexture(mapDefinition.PortraitImage, TextureFormat.ARGB32, null, HandleLoadingImageLoaded);
        if (!string.IsNullOrEmpty(mapDefinition.InGameMapImage))
        {
            WebTextureManager.GetWebTexture(mapDefinition.InGameMapImage, TextureFormat.ARGB32, null, HandleLargeMapImageLoaded);
        }

        // DownloadingLevel is set and then replaced by LoadingLevel within the same call, so OnGUI
        // does not see DownloadingLevel on this path.
        CurrentState = GameSessionState.DownloadingLevel;
        LoggingUtilities.ExternalLog("GameSession: Loading level " + levelName);
        Debug.Log("Setting CurrentState to LoadingLevel for GameSession " + mapDefinition.DisplayName);

        Debug.Log("GameSession: Loading Level");
        CurrentState = GameSessionState.LoadingLevel;
        // If starting the scene load throws, the exception is logged and the session fails with
        // the level-load message.
        try
        {
            levelLoadSync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            FailSession(LocDataManager.GetString(LocStrings.Error_LevelLoadFailed));
            return;
        }
    }

    /// <summary>
    /// The portrait becomes the overlay background only until the join, so a texture that arrives
    /// after the join does not reach the overlay.
    /// </summary>
    private void HandleLoadingImageLoaded(WebTexture webTexture)
    {
        if (Quitting) return;

        if (CurrentState != GameSessionState.JoinedSession)
        {
            LoadingOverlayBackgroundSignal.Dispatch(webTexture);
        }
    }

    /// <summary>
    /// Hands the minimap its texture together with the map's MinimapBounds as a rect.
    /// </summary>
    private void HandleLargeMapImageLoaded(WebTexture webTexture)
    {
        if (Quitting) return;

        var rect = mapDefinition.MinimapBounds.ToRect();
        MinimapManager.Instance.SetMap(webTexture.Image, rect);
    }

    /// <summary>
    /// Handles Photon operation responses. The connection handshake moves on one step per reply:
    /// authenticate, then reserve, then request info. The remaining cases complete player creation,
    /// consumable use and server command callbacks.
    /// </summary>
    private void TwitchClient_OperationResponseReceived(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        if (Quitting) return;

        switch ((OpCode)operationResponse.OperationCode)
        {
            case OpCode.AdminRequestPlayerList:
                AdminRequestPlayerListResponse playerList = CompactDataContract.FromParams<AdminRequestPlayerListResponse>(operationResponse.Parameters);
                if (InGameAdminCanvas.Instance != null)
                {
                    InGameAdminCanvas.Instance.OnReceivePlayerListForCommand(playerList.players);
                }
                break;
            // The authentication reply's return code is not examined. The session moves to
            // ReservingSession and asks for a seat in the chosen mode for 120 seconds, adding the
            // password when one was given. Setting isAuthenticated allows queued username changes
            // to be sent.
            case OpCode.GameAuthenticate:
                {
                    LoggingUtilities.ExternalLog("Authenticated with photon " + CredentialsManager.Account.Id);
                    Debug.Log("GameSession: Requesting session reservation... SessionID[" + sessionID + "]");
                    CurrentState = GameSessionState.ReservingSession;
                    var request = new ReserveSessionRequest()
                    {
                        SessionId = sessionID,
                        Mode = isSpectator ? SessionJoinMode.Spectator : SessionJoinMode.Player,
                        NumSeconds = 120,
                    };
                    if (!string.IsNullOrEmpty(Password))
                    {
                        request.PasswordProtected = true;
                        request.Password = Password;
                    }
                    else
                    {
                        request.PasswordProtected = false;
                    }
                    Client.CallOperation(OpCode.ReserveSession, request, true);
                    isAuthenticated = true;
                }
                break;
            case OpCode.ReserveSession:
                {
                    // A successful reservation leads to the session info request; any nonzero code
                    // fails the session.
                    if (operationResponse.ReturnCode == 0)
                    {
                        LoggingUtilities.ExternalLog("Session reserved with photon " + CredentialsManager.Account.Id);

                        Debug.Log("GameSession: Requesting session info... SessionID[" + sessionID + "]");
                        CurrentState = GameSessionState.RequestingSessionInfo;

                        client.RequestSessionInfo(sessionID);
                    }
                    else
                    {
                        Debug.LogError("Failed to reserve session Reason: " +
                                        operationResponse.ReturnCode);
                        FailSession(LocDataManager.GetString(LocStrings.Error_NeverReceivedSessionInfo));
                    }
                }
                break;
            case OpCode.RequestSessionInfo:
                {
                    Debug.Log("Got session info response: Params=" +
                              operationResponse.Parameters.Count());
                    SessionInfoResponse response = DataContract.FromParams<SessionInfoResponse>(operationResponse.Parameters);
                    // The raw return code goes through with the parsed body, so the handler can
                    // reject non-zero replies itself.
                    TwitchClient_SessionInfoResponseReceived(operationResponse.ReturnCode, response);
                }
                break;
            // Finishes local player creation. It fails the session on a nonzero code, on a state
            // other than JoinedSession, or when a local player already exists. It removes this
            // account from PeersInLimbo, then builds the player. Exceptions are logged, not fatal,
            // and the finally block runs even after the breaks above, logging whether a local
            // player exists.
            case OpCode.CreatePlayer:
                {
                    try
                    {
                        Debug.Log("GameSession: Created Player (processing message)");
                        if (operationResponse.ReturnCode != 0)
                        {
                            FailSession(LocDataManager.GetString(LocStrings.Error_CreatePlayerRejected) + " this.CurrentState = " + this.CurrentState);
                            break;
                        }

                        if (CurrentState != GameSessionState.JoinedSession)
                        {
                            FailSession(LocDataManager.GetString(LocStrings.Error_CreatePlayerRejected) + " this.CurrentState = " + this.CurrentState);
                            break;
                        }

                        if (LocalPlayer != null)
                        {
                            FailSession(LocDataManager.GetString(LocStrings.Error_DuplicateCreatePlayerReceived));
                            break;
                        }

                        // remove's player's account from limbo so that /who command will be current
                        for (int i = 0; i < PeersInLimbo.Count; ++i)
                        {
                            if (PeersInLimbo[i].AccountId == CredentialsManager.Account.Id)
                            {
                                PeersInLimbo.RemoveAt(i);
                                break;
                            }
                        }

                        GameplayState = GameplayStates.Playing;

                        CreatePlayerResponse createPlayer = CompactDataContract.FromParams<CreatePlayerResponse>(operationResponse.Parameters);
                        CreatePlayer(createPlayer);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Exception in TwitchClient_OperationResponseReceived : OpCode.CreatePlayer");
                        Debug.LogError(e);
                    }
                    finally
                    {
                        if (LocalPlayer == null)
                        {
                            Debug.LogError("OperationResponse.CreatePlayer finished but no LocalPlayer exists!!!");
                        }
                        else
                        {
                            Debug.Log("OperationResponse.CreatePlayer finished and we have a LocalPlayer");
                        }
                    }
                }
                break;
            // The body is parsed first, but a nonzero return code returns without applying the
            // consumable.
            case OpCode.ClientSideConsumable:
                {
                    SendClientPlayerUseConsumable response = DataContract.FromParams<SendClientPlayerUseConsumable>(operationResponse.Parameters);
                    if (operationResponse.ReturnCode != 0)
                    {
                        return;
                    }
                    ProcessClientSideConsumable(response);
                }
                break;
            // Invokes the stored callback, if one was registered, with the server's Handled flag,
            // then drops the entry. A response whose id is not in the table is ignored.
            case OpCode.SendCommand:
                {
                    SendCommandResponse response = DataContract.FromParams<SendCommandResponse>(operationResponse.Parameters);
                    Action<bool> callback = null;
                    if (commandCallbacks.TryGetValue(response.Id, out callback))
                    {
                        if (callback != null)
                        {
                            callback(response.Handled);
                        }
                        commandCallbacks.Remove(response.Id);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Handles Photon events. Everything is dropped while a session change is underway. Unlike the
    /// operation handler, it does not return early on Quitting.
    /// </summary>
    private void TwitchClient_EventReceived(ExitGames.Client.Photon.EventData eventData)
    {
        if (CurrentState == GameSessionState.ChangingSession)
        {
            return;
        }

        Twitch.DataContracts.GameServer.EventCode eventCode = (Twitch.DataContracts.GameServer.EventCode)eventData.Code;

        // Read once per event and used to decide whether imposter events are applied now or
        // queued.
        int ClientTime = ClientSimulationTimeInMS;
        // Any exception in a single handler is logged with its event code and that event is
        // dropped; the next event is handled normally.
        try
        {
            switch (eventCode)
            {
                // Spawns a remote player facing the horizontal part of its look direction, with Y
                // set to 0, under the remote player container. Dictionary.Add throws for a
                // ServerId already present, and the surrounding catch logs it.
                case Twitch.DataContracts.GameServer.EventCode.CreateRemotePlayer:
                    {
                        CreateRemotePlayer createRemotePlayer = CompactDataContract.FromParams<CreateRemotePlayer>(eventData.Parameters);
                        Vector3 lookAt = new Vector3(createRemotePlayer.LookAt.X, 0.0f, createRemotePlayer.LookAt.Z);
                        GameObject remotePlayerPrefab = ResourceBundle.Load("Prefabs/Server Objects/Players/RemotePlayer") as GameObject;
                        GameObject remotePlayerGameObject = (GameObject)GameObject.Instantiate(remotePlayerPrefab, Vector3Utilities.ToUnityVector(createRemotePlayer.Position), Quaternion.LookRotation(lookAt));
                        remotePlayerGameObject.transform.parent = RemotePlayerContainer.transform;
                        RemotePlayer remotePlayer = remotePlayerGameObject.GetComponent<RemotePlayer>();
                        remotePlayer.BindToServerObject(createRemotePlayer);
                        RemotePlayers.Add(remotePlayer.ServerId, remotePlayer);


                        // remove's player's account from limbo so that /who command will be current
                        for (int i = 0; i < PeersInLimbo.Count; ++i)
                        {
                            if (PeersInLimbo[i].AccountId == createRemotePlayer.AccountId)
                            {
                                PeersInLimbo.RemoveAt(i);
                                break;
                            }
                        }

                    }
                    break;
                // Action and state updates for a player id not in RemotePlayers are ignored.
                case Twitch.DataContracts.GameServer.EventCode.UpdateRemotePlayerActions:
                    {
                        UpdateRemotePlayerActions updateRemotePlayerActions = CompactDataContract.FromParams<UpdateRemotePlayerActions>(eventData.Parameters);

                        RemotePlayer remotePlayer = null;
                        if (RemotePlayers.TryGetValue(updateRemotePlayerActions.PlayerId, out remotePlayer))
                        {
                            remotePlayer.ProcessUpdateRemotePlayerActions(updateRemotePlayerActions);
                        }
                    }
                    break;
                case Twitch.DataContracts.GameServer.EventCode.UpdateRemotePlayerState:
                    {
                        UpdateRemotePlayerState updateRemotePlayerState = CompactDataContract.FromParams<UpdateRemotePlayerState>(eventData.Parameters);

                        RemotePlayer remotePlayer = null;
                        if (RemotePlayers.TryGetValue(updateRemotePlayerState.PlayerId, out remotePlayer))
                        {
                            remotePlayer.ProcessUpdateRemotePlayerState(updateRemotePlayerState);
                        }
                    }
                    break;
                // Remembers the leaving player's name for PeerLeftSession, then removes and
                // destroys its object at once. The scoreboard removal and player count refresh run
                // even when no RemotePlayer object existed for that id.
                case Twitch.DataContracts.GameServer.EventCode.RemoveRemotePlayer:
                    {
                        RemoveRemotePlayer removeRemotePlayer = DataContract.FromParams<RemoveRemotePlayer>(eventData.Parameters);
                        RemotePlayer remotePlayer;
                        if (RemotePlayers.TryGetValue(removeRemotePlayer.PlayerId, out remotePlayer))
                        {
                            // Added for corresponding /who cmd
                            // Lets the client/(like /who) remember this user after leaveing.
                            recentlyRemovedPlayers.Add(new Tuple2<Guid, string>(remotePlayer.AccountId, remotePlayer.AccountName));

                            RemotePlayers.Remove(remotePlayer.ServerId);
                            DestroyImmediate(remotePlayer.gameObject);
                        }

                        // Handles removal if player has no points
                        ScoreboardData.RemovePlayerFromScoreboard(removeRemotePlayer.PlayerId);
                        playerCount = ScoreboardData.PlayerScores.Count;
                        UpdateSteamRichPresence();
                    }
                    break;
                // A buff whose target matches the local player goes to the local player; otherwise
                // the remote table is searched, and unknown ids are ignored. Removal below follows
                // the same routing.
                case EventCode.ApplyPlayerBuff:
                    {
                        ApplyPlayerBuff applyPlayerBuff = CompactDataContract.FromParams<ApplyPlayerBuff>(eventData.Parameters);
                        if (LocalPlayer != null && applyPlayerBuff.PlayerId == LocalPlayer.ServerId)
                        {
                            LocalPlayer.Buffs.ProcessApplyPlayerBuff(applyPlayerBuff, false);
                        }
                        else
                        {
                            RemotePlayer remotePlayer = null;
                            if (RemotePlayers.TryGetValue(applyPlayerBuff.PlayerId, out remotePlayer))
                            {
                                remotePlayer.Buffs.ProcessApplyPlayerBuff(applyPlayerBuff, false);
                            }
                        }

                    }
                    break;

                case EventCode.RemovePlayerBuff:
                    {
                        RemovePlayerBuff removePlayerBuff = CompactDataContract.FromParams<RemovePlayerBuff>(eventData.Parameters);
                        if (LocalPlayer != null && removePlayerBuff.PlayerId == LocalPlayer.ServerId)
                        {
                            LocalPlayer.Buffs.ProcessRemovePlayerBuff(removePlayerBuff, true);
                        }
                        else
                        {
                            RemotePlayer remotePlayer = null;
                            if (RemotePlayers.TryGetValue(removePlayerBuff.PlayerId, out remotePlayer))
                            {
                                remotePlayer.Buffs.ProcessRemovePlayerBuff(removePlayerBuff, true);
                            }
                        }
                    }
                    break;
                // Creates the item, stores it by its item id, then replays the actions carried in
                // the creation message.
                case Twitch.DataContracts.GameServer.EventCode.CreateDroppedItem:
                    {

                        CreateDroppedItem createDroppedItem = DataContract.FromParams<CreateDroppedItem>(eventData.Parameters);
                        DroppedItem droppedItem = DroppedItem.CreateDroppedItem(this, createDroppedItem);
                        DroppedItems.Add(createDroppedItem.Id, droppedItem);

                        droppedItem.ProcessActions(createDroppedItem.Actions);
                    }
                    break;

                // The removal message's actions are replayed only when the player who removed the
                // item is the local player. In every case a known item is removed from the table
                // and destroyed at once, and unknown ids are ignored.
                case EventCode.RemoveDroppedItem:
                    {
                        RemoveDroppedItem removeDroppedItem = DataContract.FromParams<RemoveDroppedItem>(eventData.Parameters);

                        DroppedItem droppedItem = null;
                        if (this.DroppedItems.TryGetValue(removeDroppedItem.Id, out droppedItem))
                        {
                            if (LocalPlayer != null && removeDroppedItem.PlayerId == LocalPlayer.ServerId)
                            {
                                droppedItem.ProcessActions(removeDroppedItem.Actions);
                            }

                            DroppedItems.Remove(removeDroppedItem.Id);
                            GameObject.DestroyImmediate(droppedItem.gameObject);
                        }
                    }
                    break;

                // Imposter creation, action updates and removals are applied only once client
                // simulation time reaches their timestamps. For example, at server time 10000 the
                // client time is 9800, so a creation stamped 9900 is queued and released about 100
                // ms later.
                case Twitch.DataContracts.GameServer.EventCode.CreateImposter:
                    {
                        CreateImposter createImposter = CompactDataContract.FromParams<CreateImposter>(eventData.Parameters);
                        if (createImposter.Timestamp > ClientTime)
                        {
                            DelayedEvents.Enqueue(new DelayedEvent(createImposter.Timestamp, EventCode.CreateImposter, createImposter));
                        }
                        else
                        {
                            ProcessCreateImposter(createImposter);
                        }
                    }
                    break;

                // Movement updates are applied immediately rather than queued. If the imposter has
                // not been created yet, the update is ignored.
                case Twitch.DataContracts.GameServer.EventCode.UpdateImposterMovement:
                    {
                        UpdateImposterMovement updateImposterMovement = CompactDataContract.FromParams<UpdateImposterMovement>(eventData.Parameters);
                        ProcessUpdateImposterMovement(updateImposterMovement);
                    }
                    break;

                case Twitch.DataContracts.GameServer.EventCode.UpdateImposterActions:
                    {
                        UpdateImposterActions updateImposterActions = CompactDataContract.FromParams<UpdateImposterActions>(eventData.Parameters);
                        if (updateImposterActions.Timestamp > ClientTime)
                        {
                            DelayedEvents.Enqueue(new DelayedEvent(updateImposterActions.Timestamp, EventCode.UpdateImposterActions, updateImposterActions));
                        }
                        else
                        {
                            ProcessUpdateImposterActions(updateImposterActions);
                        }
                    }
                    break;

                case Twitch.DataContracts.GameServer.EventCode.RemoveImposter:
                    {
                        RemoveImposter removeImposter = CompactDataContract.FromParams<RemoveImposter>(eventData.Parameters);
                        if (removeImposter.Timestamp > ClientTime)
                        {
                            DelayedEvents.Enqueue(new DelayedEvent(removeImposter.Timestamp, EventCode.RemoveImposter, removeImposter));
                        }
                        else
                        {
                            ProcessRemoveImposter(removeImposter);
                        }
                    }
                    break;

                case Twitch.DataContracts.GameServer.EventCode.UpdatePlayerActions:
                    {
                        // Needs a local player; with none, the resulting exception is caught and
                        // logged by the handler's catch.
                        UpdateLocalPlayerActions updateLocalPlayerActions = CompactDataContract.FromParams<UpdateLocalPlayerActions>(eventData.Parameters);
                        LocalPlayer.ProcessUpdateLocalPlayerActions(updateLocalPlayerActions);

                    }
                    break;

                case EventCode.WorldShotFired:
                    {
                        WorldShotFired worldShotFired = DataContract.FromParams<WorldShotFired>(eventData.Parameters);
                        ProcessWorldShotFiredEvent(worldShotFired);
                    }
                    break;

                case EventCode.MovingPlatformTrigger:
                    {
                        MovingPlatformTrigger movingPlatformTrigger = DataContract.FromParams<MovingPlatformTrigger>(eventData.Parameters);
                        SO_MovingPlatform movingPlatform = null;
                        if (MovingPlatforms.TryGetValue(movingPlatformTrigger.Id, out movingPlatform))
                        {
                            // Passes the amount by which the trigger's stamp is ahead of server
                            // time, never less than 0. For example, stamp 10250 at server time
                            // 10100 gives 150, and any stamp already in the past gives 0.
                            int packetLatencyAndPing = System.Math.Max(movingPlatformTrigger.Timestamp - ServerTimeInMS, 0);
                            movingPlatform.Trigger(packetLatencyAndPing);
                        }
                    }
                    break;

                case EventCode.JumpPadTrigger:
                    {
                        JumpPadTrigger jumpPadTrigger = DataContract.FromParams<JumpPadTrigger>(eventData.Parameters);
                        SO_JumpPad jumpPad = null;
                        if (JumpPads.TryGetValue(jumpPadTrigger.Id, out jumpPad))
                        {
                            jumpPad.Trigger();
                        }
                    }
                    break;

                // Plays the enter trigger on both the entrance and the exit teleporter; either id
                // may be missing and is then skipped.
                case EventCode.TeleporterTrigger:
                    {
                        TeleporterTrigger teleporterTrigger = DataContract.FromParams<TeleporterTrigger>(eventData.Parameters);
                        SO_Teleporter teleporter = null;
                        if (Teleporters.TryGetValue(teleporterTrigger.EntranceId, out teleporter))
                        {
                            teleporter.TriggerEnter();
                        }

                        SO_Teleporter exit = null;
                        if (Teleporters.TryGetValue(teleporterTrigger.ExitId, out exit))
                        {
                            exit.TriggerEnter();
                        }
                    }
                    break;

                case EventCode.GrenadeLauncherTrigger:
                    {
                        GrenadeLauncherTrigger grenadeLauncherTrigger = DataContract.FromParams<GrenadeLauncherTrigger>(eventData.Parameters);
                        SO_GrenadeLauncher grenadeLauncher = null;
                        if (GrenadeLaunchers.TryGetValue(grenadeLauncherTrigger.Id, out grenadeLauncher))
                        {
                            grenadeLauncher.Trigger();
                        }
                    }
                    break;

                case EventCode.CapturePoint:
                    {
                        CapturePointUpdate capturePointUpdate = DataContract.FromParams<CapturePointUpdate>(eventData.Parameters);
                        SO_CapturePoint capturePoint = null;
                        if (CapturePoints.TryGetValue(capturePointUpdate.Id, out capturePoint))
                        {
                            capturePoint.ProcessUpdate(capturePointUpdate);
                        }
                    }
                    break;

                case EventCode.DestructibleChanged:
                    {
                        Debug.Log("Received DestructibleChange event.");
                        DestructibleStateChange destructibleChange = DataContract.FromParams<DestructibleStateChange>(eventData.Parameters);
                        SO_Destructible dest;
                        if (this.Destructibles.TryGetValue(destructibleChange.ClientId, out dest))
                        {
                            dest.ProcessStateChange(destructibleChange);
                        }
                        else
                        {
                            // An unknown destructible id logs every registered id to help find the
                            // mismatch.
                            Debug.Log("Could not find Destructible with id of [" + destructibleChange.ClientId + "]");
                            foreach (int id in Destructibles.Keys)
                            {
                                Debug.Log("  Destructible " + id);
                            }
                        }
                        

                        
                    }
                    break;

                // Announces the refresh at once, reloads the game data, and when the reload
                // completes refreshes the local player's weapon data and announces it again.
                case EventCode.RefreshedGameData:
                    {
                        IncomingMessageSignal.Dispatch(ChatMessageChannel.System, LocDataManager.GetString(LocStrings.GameData_Refreshed), null);
                        GameDataManager.LoadGameData(() => 
                        {
                            if (LocalPlayer != null)
                            {
                                LocalPlayer.ForceUpdateWeaponData();
                            }
                            IncomingMessageSignal.Dispatch(ChatMessageChannel.System, LocDataManager.GetString(LocStrings.GameData_Refreshed), null);
                        }, null);
                    }
                    break;

                // Rich presence is republished only when the number of scoreboard entries changes.
                case EventCode.SessionScoreUpdate:
                    {
                        ScoreData data = new ScoreData();
                        data.Initialize(eventData.Parameters);
                        ScoreboardData.UpdatePlayerScore(data);

                        if(playerCount != ScoreboardData.PlayerScores.Count)
                        {
                            playerCount = ScoreboardData.PlayerScores.Count;
                            UpdateSteamRichPresence();
                        }
                    }
                    break;

                case EventCode.TeamScoreUpdate:
                    {
                        TeamScoreData teamScoreData = DataContract.FromParams<TeamScoreData>(eventData.Parameters);
                        ScoreboardData.UpdateTeamScore(teamScoreData);
                    }
                    break;

                case EventCode.SessionScoreReset:
                    {
                        ScoreboardData.Reset();
                    }
                    break;

                case EventCode.RoundWinLoss:
                    {
                        RoundWinLossEvent updateEvent = DataContract.FromParams<RoundWinLossEvent>(eventData.Parameters);
                        OnRoundWonLoss(updateEvent.winningTeam);
                    }
                    break;

                // Stores the new round state and routes it. Setup and Countdown update the UI, and
                // Countdown also resets the scoreboard. Shutdown follows the rule below. Active
                // sets the round clock and starts the round.
                case EventCode.RoundState:
                    {
                        RoundState roundState = new RoundState();
                        roundState.Initialize(eventData.Parameters);

                        Debug.Log("Received RoundStateUpdate newState = " + roundState.NewState + " Duration: " + roundState.StateDuration + " Remaining: " + roundState.SecondsRemaining);
                        CurrentRoundState = roundState.NewState;
                        switch (roundState.NewState)
                        {
                            case RoundState.StateEnum.Setup:
                                SessionUIRoot.Instance.OnRoundSetup(roundState);
                                break;
                            case RoundState.StateEnum.Countdown:
                                SessionUIRoot.Instance.OnRoundCountdown(roundState);
                                ScoreboardData.Reset();
                                break;
                            case RoundState.StateEnum.Shutdown:
                                // A Shutdown that arrives while this client is still joining (no
                                // player in a round yet) sends the player back to the main menu, to
                                // matchmake again in the same variation. Otherwise, playing, dead,
                                // spectating or already at the round's end, the round end is shown.
                                // This relies on the declared order of GameplayStates.
                                if (GameplayState < GameplayStates.EndOfRound)
                                {
                                    Quitting = true;
                                    GoToGameStateSignal.Dispatch(new GameStateMainMenuData(Settings.ID));
                                }
                                else
                                {
                                    OnRoundEnd(roundState);
                                }
                                break;
                            case RoundState.StateEnum.Active:
                                {
                                    // Elapsed time is duration minus remaining. For example,
                                    // duration 600 with 540 seconds remaining starts the clock at
                                    // 60 of 600.
                                    ServerTimeController.UpdateRoundTime(roundState.StateDuration - roundState.SecondsRemaining, roundState.StateDuration);
                                    OnRoundStart(roundState);
                                }
                                break;
                        }
                    }
                    break;

                // Announces a map change when the next map differs from the current level, or when
                // an earlier change pointed at a different map than the current one. For example,
                // with level A loaded and a pending change to B, a new MapChange back to A still
                // prints the notice and then clears ChangingToMap. The map id must exist in
                // MapsByID.
                case EventCode.MapChange:
                    {
                        MapChange mapChangeMsg = DataContract.FromParams<MapChange>(eventData.Parameters);
                        MapDefinition nextMap = GlobalGameData.Data.MapsByID[mapChangeMsg.MapId];
                        int variationId = mapChangeMsg.GameVariation;
                        string modeType = null;
                        if (GlobalGameData.Data.GameVariationsByID.ContainsKey(variationId))
                        {
                            modeType = GlobalGameData.Data.GameVariationsByID[variationId].DisplayName;
                        }
                        else
                        {
                            LoggingUtilities.ExternalLog(@"Error: Could not find game variation with id: " + variationId);
                            modeType = string.Empty;
                        }

                        if (nextMap.Id != levelName || (ChangingToMap != null && ChangingToMap.Id != levelName))
                        {
                            IncomingMessageSignal.Dispatch(ChatMessageChannel.System, 
                                                           "Map changing to: " + nextMap.DisplayName, 
                                                           null);
                        }

                        ChangingToMap = nextMap;
                        if(ChangingToMap.Id == levelName)
                        {
                            // This is to prevent misleading analytic event messages
                            ChangingToMap = null;
                        }

                    }
                    break;

                // Ignored while quitting. An empty server IP means the same server. The
                // ChangingSession state makes this handler drop every later event before the new
                // session state starts.
                case EventCode.ChangeSession:
                    {
                        if (Quitting)
                        {
                            return;
                        }
                        var changeSession = DataContract.FromParams<ChangeSession>(eventData.Parameters);
                        Guid sessionID = changeSession.SessionId;
                        string serverIP = changeSession.ServerIp;
                        
                        if (string.IsNullOrEmpty(serverIP))
                        {
                            serverIP = this.serverIP;
                        }
                        CurrentState = GameSessionState.ChangingSession;
                        if(changeSession.IsTournamentMatch)
                        {
                            GoToGameStateSignal.Dispatch(new GameStateGameSessionData(serverIP, sessionID, null, false, null));
                        }
                        else
                        {
                            GoToGameStateSignal.Dispatch(new GameStateGameSessionData(serverIP, sessionID, null, false, null));
                        }
                    }
                    break;
                // Adds the peer to PeersInLimbo or updates its PlayerIsCreated flag. A join notice
                // is shown only for another account that has no player yet.
                case EventCode.PeerJoinedSession:
                    {
                        PeerJoinedSession update = DataContract.FromParams<PeerJoinedSession>(eventData.Parameters);

                        var foundPlayer = false;
                        foreach (var peerInLimbo in PeersInLimbo)
                        {
                            if (peerInLimbo.AccountId == update.AccountId)
                            {
                                foundPlayer = true;
                                peerInLimbo.PlayerIsCreated = update.PlayerIsCreated;
                                break;
                            }
                        }
                        if (!foundPlayer)
                        {
                            PeersInLimbo.Add(update);
                        }

                        if(!update.PlayerIsCreated && update.AccountId != ProfileManager.Profile.AccountId)
                        {
                            SessionUIRoot.Instance.Chat.AddMessage(new ChatMessage()
                            {
                                Message = string.Format(LocDataManager.GetString(LocStrings.GameData_PlayerJoined), update.AccountName),
                                Channel = ChatMessageChannel.System
                            }, false);
                        }
                    }
                    break;

                // Names the leaving peer from recentlyRemovedPlayers, or uses "<?>" when unknown,
                // then drops it from PeersInLimbo. The break right after Remove is required,
                // because continuing a foreach over a List after changing it throws
                // InvalidOperationException. No notice is shown for this client's own account.
                case EventCode.PeerLeftSession:
                    {
                        PeerLeftSession update = CompactDataContract.FromParams<PeerLeftSession>(eventData.Parameters);

                        Tuple2<Guid, string> recent = recentlyRemovedPlayers.Find(r => r.First == update.AccountId);
                        string playerNameLeft = recent != null ? recent.Second : "<?>";
                        recentlyRemovedPlayers.Remove(recent);

                        foreach (var peerInLimbo in PeersInLimbo)
                        {
                            if (peerInLimbo.AccountId == update.AccountId)
                            {
                                PeersInLimbo.Remove(peerInLimbo);
                                break;
                            }
                        }

                        if (update.AccountId != ProfileManager.Profile.AccountId)
                        {
                            SessionUIRoot.Instance.Chat.AddMessage(new ChatMessage()
                            {
                                Message = string.Format(LocDataManager.GetString(LocStrings.GameData_PlayerLeft), playerNameLeft),
                                Channel = ChatMessageChannel.System
                            }, false);
                        }
                    }
                    break;

                case Twitch.DataContracts.GameServer.EventCode.CreatePlayerNextRound:
                    {
                        Debug.Log("Received CreatePlayerNextRound event");

                        GameplayState = GameplayStates.WillCreatePlayerNextRound;
                    }
                    break;

                // Marks a known remote player as waiting to respawn; unknown ids are ignored.
                case Twitch.DataContracts.GameServer.EventCode.RespawnRequest:
                    {
                        RespawnRequest msg = DataContract.FromParams<RespawnRequest>(eventData.Parameters);

                        if (RemotePlayers.ContainsKey(msg.PlayerId))
                        {
                            RemotePlayers[msg.PlayerId].WaitingToRespawn = true;
                        }
                    }
                    break;

                case EventCode.RoundLocked:
                    {
                        Debug.Log("Received RoundLocked event");
                    }
                    break;

                // Starts loading, if not already present, the bundles for the five avatar parts
                // and the base bundles of the primary, secondary, melee and grenade weapons. Every
                // weapon id must be a key in WeaponsByID.
                case EventCode.LoadPlayerAssets:
                    {
                        Debug.Log("Received LoadPlayerAssets event. Loading assets");
                        LoadPlayerAssets msg = CompactDataContract.FromParams<LoadPlayerAssets>(eventData.Parameters);

                        Action<string> LoadAssets = bundleName =>
                        {
                            if (!AssetManager.HasBundle(bundleName))
                            {
                                Debug.Log("Loading bundle " + bundleName);
                                AssetManager.LoadAssetBundle(bundleName, 1, null, null);
                            }
                        };

                        LoadAssets(msg.AvatarLoadout.Head.ID);
                        LoadAssets(msg.AvatarLoadout.Chest.ID);
                        LoadAssets(msg.AvatarLoadout.Arm.ID);
                        LoadAssets(msg.AvatarLoadout.Hand.ID);
                        LoadAssets(msg.AvatarLoadout.Leg.ID);
                        
                        var primaryWeaponDef = GlobalGameData.Data.WeaponsByID[msg.WeaponLoadout.PrimaryWeapon.WeaponID];
                        LoadAssets(primaryWeaponDef.BaseBundle);
                        var secondaryWeaponDef = GlobalGameData.Data.WeaponsByID[msg.WeaponLoadout.SecondaryWeapon.WeaponID];
                        LoadAssets(secondaryWeaponDef.BaseBundle);
                        var meleeWeaponDef = GlobalGameData.Data.WeaponsByID[msg.WeaponLoadout.MeleeWeapon.WeaponID];
                        LoadAssets(meleeWeaponDef.BaseBundle);
                        var grenadeWeaponDef = GlobalGameData.Data.WeaponsByID[msg.WeaponLoadout.GrenadeWeapon.WeaponID];
                        LoadAssets(grenadeWeaponDef.BaseBundle);
                        
                    }
                    break;

                // Ignored without a local player. The local player's own death triggers the death
                // achievement. A kill of someone else by the local player triggers the kill
                // achievement and an analytics entry with the equipped weapon's name and category.
                case EventCode.PlayerKilled:
                    {
                        if (LocalPlayer == null)
                            break;
                        // Check if local player was killed for analytics
                        PlayerKilled killedMsg = DataContract.FromParams<PlayerKilled>(eventData.Parameters);
                        if (killedMsg.DeadPlayerId == LocalPlayer.ServerId)
                        {
                            SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.PlayerDied, null);
                        }
                        // Check if local player killed another player for analytics
                        if (killedMsg.KillerPlayerId == LocalPlayer.ServerId && killedMsg.DeadPlayerId != LocalPlayer.ServerId)
                        {
                            var killingWeapon = GlobalGameData.Data.WeaponsByID[killedMsg.KillingWeaponId];

                            SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.EnemyKilled, killedMsg);

                            SingletonBehaviour<BetaAnalytics>.Instance.PrepairAnalyticsData("player_killed", this.LocalPlayer.EquippedWeapon.name, this.LocalPlayer.EquippedWeapon.BaseDefinition.Category.ToString());
                        }
                    }
                    break;

                // Accepted and deliberately given no handling here.
                case EventCode.NoMoreRespawns:
                case EventCode.TreadmillHighScore:
                case EventCode.TreadmillScore:
                    {
                    }
                    break;

                case EventCode.UpdateSessionPermissions:
                    {
                        // A permission change sends the client back to the main menu, passing the
                        // current variation id.
                        GoToGameStateSignal.Dispatch(new GameStateMainMenuData(Settings.ID));
                        break;
                    }

                // Applies a renamed account. A remote player with that account id gets the new
                // name, in the scoreboard too, and the UI is told. Otherwise, if the id is this
                // client's account, the local player is renamed; any other id only logs a warning.
                // FirstOrDefault on the dictionary yields a pair with a null Value when nothing
                // matches.
                case EventCode.AccountNameChanged:
                    {
                        AccountNameChangedEvent msg = CompactDataContract.FromParams<AccountNameChangedEvent>(eventData.Parameters);

                        var remotePlayer = RemotePlayers.FirstOrDefault(r => r.Value.AccountId == msg.accountId);

                        if (remotePlayer.Value != null)
                        {
                            if (remotePlayer.Value != null)
                            {
                                remotePlayer.Value.AccountName = msg.newAccountName;

                                // Update player name in scorelist at same time
                                var item = this.ScoreboardData.PlayerScores.FirstOrDefault(p => p.Value.AccountId == msg.accountId);
                                if (item.Value != null)
                                {
                                    item.Value.UpdateName(msg.newAccountName);
                                }

                                // Update scoreboard, if it is open
                                SessionUIRoot.Instance.OnPlayerUpdateName(remotePlayer.Value);

                                break;
                            }
                        }
                        else
                        {
                            if (msg.accountId == ProfileManager.Profile.AccountId)
                            {
                                if (LocalPlayer != null)
                                {
                                    LocalPlayer.AccountName = msg.newAccountName;
                                }
                            }
                            else
                            {
                                Debug.LogWarning("No player found for account name change (id: " + msg.accountId + " name: " + msg.newAccountName + ")");
                            }
                        }
                    }
                    break;

                // Stored so the disconnect that follows can show the server's reason instead of a
                // generic one.
                case EventCode.PreDisconnectWarning:
                    PreDisconnectEvent msg1 = DataContract.FromParams<PreDisconnectEvent>(eventData.Parameters);
                    lastDisconnectData = msg1;
                    Debug.LogErrorFormat("Got GameServer pre-disconnect event: {0} {1}", msg1.Reason, msg1.ExtraInfo);
                    break;
            case EventCode.ServerShutdown:
                // Only warns in chat; the disconnect itself arrives separately.
                SessionUIRoot.Instance.Chat.AddMessage(new ChatMessage()
                {
                    Message = LocDataManager.GetString(LocStrings.SERVER_SHUTDOWN),
                    Channel = ChatMessageChannel.Warnings
                }, false);

                break;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to process EventCode: " + eventCode);
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Starts a round. It clears the per-round kick flag, sets Playing and clears awards for
    /// non-spectators, resets every ObjectExploder in the scene, and calls OnRoundStart on each
    /// remote player, on the local player when there is one, and on the UI.
    /// </summary>
    private void OnRoundStart(RoundState roundState)
    {
        initiatedKickThisRound = false;
        if (!isSpectator)
        {
            GameplayState = GameplayStates.Playing;
            awardsEarnedThisRound.Clear();
        }

        ObjectExploder[] tempExploders = FindObjectsOfType(typeof(ObjectExploder)) as ObjectExploder[];
        for (int i = 0; i < tempExploders.Length; ++i)
        {
            tempExploders[i].Reset();
        }

        foreach (RemotePlayer remotePlayer in RemotePlayers.Values)
        {
            remotePlayer.OnRoundStart();
        }

        if (LocalPlayer != null)
        {
            LocalPlayer.OnRoundStart();
        }

        SessionUIRoot.Instance.OnRoundStart(roundState);
    }

    /// <summary>
    /// Ends the round. It drops the scope overlay and ends the round for the local player when
    /// there is one, moves to EndOfRound unless the player is WaitingToRespawn, records when the
    /// next round starts, and notifies remote players and the UI.
    /// </summary>
    private void OnRoundEnd(RoundState roundState)
    {
        if (LocalPlayer != null)
        {
            SessionUIRoot.Instance.HUD.SetScopeOverlay(false);
            LocalPlayer.OnRoundEnd();
        }
        else
        {
            LoggingUtilities.ExternalLog("Going to EndOfRound state. LocalPlayer == null.");
        }
        if (GameplayState != GameplayStates.WaitingToRespawn)
        {
            GameplayState = GameplayStates.EndOfRound;
        }

        // For example, Time.time 300 with 15 seconds remaining gives 315.
        timeNextRoundStarts = Time.time + roundState.SecondsRemaining;

        foreach (RemotePlayer remotePlayer in RemotePlayers.Values)
        {
            remotePlayer.OnRoundEnd();
        }

        SessionUIRoot.Instance.OnRoundEnd(roundState);
    }

    private void OnRoundWonLoss(TwitchTeams winningTeam)
    {
    }

    #endregion

    #region Twitch Send Methods

    /// <summary>
    /// Tells the UI that the weapon slot fired, then sends the shot origin, ray directions,
    /// per-shot flags and weapon slot. The message is stamped with client simulation time, so the
    /// server can match it against the 200 ms delayed view.
    /// </summary>
    public virtual void SendWeaponFireToServer(Twitch.Math.Vector3 position, Twitch.Math.Vector3[] rays, WeaponFireFlags[] shotFlags, WeaponDefinition weaponDef)
    {
        SessionUIRoot.Instance.OnWeaponFired(weaponDef.Slot);
        SendClientPlayerFireWeapon message = new SendClientPlayerFireWeapon();
        message.Timestamp = ClientSimulationTimeInMS;
        message.Position = position;
        message.Directions = rays;
        message.Flags = shotFlags;
        message.WeaponSlot = weaponDef.Slot;

        Client.CallOperation(OpCode.FireWeapon, message, true);
    }

    /// <summary>
    /// Only Say and Yell messages reach the server. Other channels, or any call while no peer
    /// exists, are dropped without notice.
    /// </summary>
    public void SendChat(string message, ChatMessageChannel channel)
    {
        if (!Connected) return;

        if (channel == ChatMessageChannel.Say || channel == ChatMessageChannel.Yell)
        {
            var chatRequest = new SendChatRequest();
            chatRequest.Message = message;
            chatRequest.Channel = channel;
            client.CallOperation(OpCode.SendChat, chatRequest, true);
        }
    }

    /// <summary>
    /// Runs a chat command. With no peer, the callback gets false. A command handled locally gets
    /// true. Otherwise the command is sent with a new id and its callback, which may be null, waits
    /// in commandCallbacks for the SendCommand response.
    /// </summary>
    public void SendCommand(string command, Action<bool> callback)
    {
        if (!Connected)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        if (HandleClientCommand(command))
        {
            if (callback != null)
            {
                callback(true);
            }
            return;
        }

        var request = new SendCommandRequest();
        request.Id = nextCommandId++;
        request.Command = command;
        commandCallbacks[request.Id] = callback;

        client.CallOperation(OpCode.SendCommand, request, true);
    }

    /// <summary>
    /// Returns false for every command, so SendCommand forwards each one to the server.
    /// </summary>
    private bool HandleClientCommand(string command)
    {
        if (CredentialsManager.Account.IsAdmin)
        {
        }
        return false;
    }
    #endregion

    #region Photon Event Handling

    /// <summary>
    /// Uses indexer assignment, so a second creation with the same ServerId replaces the stored
    /// imposter instead of throwing.
    /// </summary>
    private void ProcessCreateImposter(CreateImposter createImposter)
    {
        Imposter imposter = Imposter.CreateImposter(this, createImposter);
        Imposters[imposter.ServerId] = imposter;
    }

    private void ProcessUpdateImposterMovement(UpdateImposterMovement message)
    {
        Imposter imposter;
        if (Imposters.TryGetValue(message.ImposterId, out imposter))
        {
            imposter.ProcessUpdateImposterMovement(message);
        }
    }

    private void ProcessUpdateImposterActions(UpdateImposterActions message)
    {
        Imposter imposter;
        if (Imposters.TryGetValue(message.ImposterId, out imposter))
        {
            imposter.ProcessUpdateImposterActions(message);
        }
    }

    /// <summary>
    /// Lets the imposter handle its own removal, then drops it from the table; the imposter's game
    /// object is not destroyed here.
    /// </summary>
    private void ProcessRemoveImposter(RemoveImposter message)
    {
        Imposter imposter;
        if (Imposters.TryGetValue(message.ImposterId, out imposter))
        {
            imposter.ProcessRemoveImposter(message);

            Imposters.Remove(imposter.ServerId);
        }
    }

    /// <summary>
    /// Applies a consumable the server confirmed. It plays the use sound on the local player, so
    /// LocalPlayer must exist, then looks the item up. For HACK_EYE, every remote player's beacon
    /// flag is set to whether its id is in TargetPlayerIds, so players not targeted lose the
    /// beacon, and targeted ones get the lifespan parsed from OnUseActionParam1.
    /// </summary>
    private void ProcessClientSideConsumable(SendClientPlayerUseConsumable message)
    {
        AudioItem.Create(GlobalResources.GetGlobalResources().ConsumableUsedSound, LocalPlayer.transform);
        ConsumableDefinition consumableDef = GlobalGameData.Data.ConsumablesByID[message.ItemID];

        if (consumableDef == null)
        {
            Debug.LogError("ProcessClientSideConsumable() - Unknown ConsumableID: " + message.ItemID);
            return;
        }

        ConsumableOnUseActions consumableOnUseActions = consumableDef.OnUseAction;
        switch (consumableOnUseActions)
        {
            case ConsumableOnUseActions.HACK_EYE:
                {
                    float lifeSpan = -1.0f;
                    float.TryParse(consumableDef.OnUseActionParam1, out lifeSpan);
                    foreach (var player in RemotePlayers.Values)
                    {
                        player.Nameplate.IsBeacon = message.TargetPlayerIds.Contains(player.ServerId);

                        if (player.Nameplate.IsBeacon)
                        {
                            player.Nameplate.BeaconLifeSpan = lifeSpan;
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the LocalPlayer, a RemotePlayer or null as a plain object, so callers must type-test
    /// the result.
    /// </summary>
    public object GetPlayer(int playerId)
    {
        if (LocalPlayer != null && playerId == LocalPlayer.ServerId)
        {
            return LocalPlayer;
        }

        RemotePlayer remotePlayer;
        if (RemotePlayers.TryGetValue(playerId, out remotePlayer))
        {
            return remotePlayer;
        }

        return null;
    }

    /// <summary>
    /// Returns an empty string for an id that is neither the local player nor a known remote
    /// player.
    /// </summary>
    public virtual string GetPlayerName(int playerId)
    {
        if (LocalPlayer != null && playerId == LocalPlayer.ServerId)
        {
            return LocalPlayer.AccountName;
        }

        RemotePlayer remotePlayer;
        if (RemotePlayers.TryGetValue(playerId, out remotePlayer))
        {
            return remotePlayer.AccountName;
        }

        return string.Empty;
    }

    /// <summary>
    /// With a local player: never hostile to itself, hostile to everyone when it has no team, not
    /// hostile to a known remote on the same team, and hostile to everything else, including
    /// unknown ids. Without a local player, as when spectating, only a known remote player on Red
    /// is not hostile.
    /// </summary>
    public bool IsPlayerHostile(int playerId)
    {
        RemotePlayer remotePlayer = null;
        if (LocalPlayer != null)
        {
            if (LocalPlayer.ServerId == playerId)
            {
                // We are never hostile against ourselves
                return false;
            }

            if (LocalPlayer.Team == TwitchTeams.None)
            {
                // We aren't on a team: everyone is our enemy
                return true;
            }

            if (RemotePlayers.TryGetValue(playerId, out remotePlayer) && remotePlayer.Team == LocalPlayer.Team)
            {
                // This guy is on our team
                return false;
            }

            // Everyone else is our enemy
            return true;
        }

        return !(RemotePlayers.TryGetValue(playerId, out remotePlayer) && remotePlayer.Team == TwitchTeams.Red);
    }

    /// <summary>
    /// None is never an enemy team, and a teamless local player has no enemy teams. Otherwise any
    /// other team is an enemy. Without a local player, Red is the reference side, so every team but
    /// Red is an enemy.
    /// </summary>
    public bool IsEnemyTeam(TwitchTeams team)
    {
        // We don't have enemy non-teams
        if (team == TwitchTeams.None)
        {
            return false;
        }

        if (LocalPlayer != null)
        {
            if (LocalPlayer.Team == TwitchTeams.None)
            {
                // We don't have any enemy teams
                return false;
            }
            return LocalPlayer.Team != team;
        }
        return team != TwitchTeams.Red;
    }

    /// <summary>
    /// The counterpart of IsEnemyTeam: None and a teamless local player give false, a local
    /// player's own team gives true, and without a local player only Red is friendly.
    /// </summary>
    public bool IsFriendlyTeam(TwitchTeams team)
    {
        if (team == TwitchTeams.None)
        {
            return false;
        }

        if (LocalPlayer != null)
        {
            if (LocalPlayer.Team == TwitchTeams.None)
            {
                return false;
            }
            return LocalPlayer.Team == team;
        }
        return team == TwitchTeams.Red;
    }

    /// <summary>
    /// False while the static local player instance is airborne; otherwise true if any remote
    /// player is currently pwnable.
    /// </summary>
    public virtual bool AnyPwnPromptsInRange
    {
        get
        {
            if (LocalPlayer.Instance != null && LocalPlayer.Instance.characterMotor.IsAirborn)
            {
                return false;
            }

            bool anyPwnPrompts = false;
            foreach (RemotePlayer remotePlayer in RemotePlayers.Values)
            {
                anyPwnPrompts |= remotePlayer.IsPwnable;
            }
            return anyPwnPrompts;
        }
    }

    /// <summary>
    /// Starts a pwn on each pwnable remote player not already in the local player's being-pwned
    /// list. LocalPlayer.Instance must exist.
    /// </summary>
    public virtual void PwnAnyInRange()
    {
        foreach (RemotePlayer remotePlayer in RemotePlayers.Values)
        {
            if (!LocalPlayer.Instance.GetPlayersBeeingPwndList.Contains(remotePlayer) && remotePlayer.IsPwnable)
            {
                LocalPlayer.Instance.Pwn(remotePlayer);
            }
        }
    }


    #endregion

    #region Level

    /// <summary>
    /// Prepares a freshly loaded scene. It disables the UI audio listener, builds the Server
    /// Objects container hierarchy, and registers capture points, destructibles, moving platforms,
    /// jump pads, teleporters and grenade launchers by client id. Dictionary.Add throws on a
    /// repeated id, so ids must be unique per type. It also hides pickup spawners when the
    /// variation disallows pickups.
    /// </summary>
    public void DoInitialLevelSetup()
    {
        UIManager.RemoveOtherAudioListeners();
        UIManager.Instance.UIAudioListener.enabled = false;

        ServerObjectContainer = new GameObject("Server Objects");

        RemotePlayerContainer = new GameObject("Remote Players");
        RemotePlayerContainer.transform.parent = ServerObjectContainer.transform;

        ImposterContainer = new GameObject("Imposters");
        ImposterContainer.transform.parent = ServerObjectContainer.transform;

        BulletTracerContainer = new GameObject("Bullet Tracers");
        BulletTracerContainer.transform.parent = ServerObjectContainer.transform;

        DroppedItemContainer = new GameObject("Dropped Items");
        DroppedItemContainer.transform.parent = ServerObjectContainer.transform;

        var capturePoints = FindObjectsOfType(typeof(SO_CapturePoint));
        foreach (SO_CapturePoint cp in capturePoints)
        {
            CapturePoints.Add(cp.GetClientID(), cp);
        }

        var destructibles = FindObjectsOfType(typeof(SO_Destructible));
        foreach (SO_Destructible dest in destructibles)
        {
            Destructibles.Add(dest.GetClientID(), dest);
        }
        
        var movingPlatforms = FindObjectsOfType(typeof(SO_MovingPlatform));
        foreach (SO_MovingPlatform movingPlatform in movingPlatforms)
        {
            MovingPlatforms.Add(movingPlatform.GetClientID(), movingPlatform);
        }

        var jumpPads = FindObjectsOfType(typeof(SO_JumpPad));
        foreach (SO_JumpPad jumpPad in jumpPads)
        {
            JumpPads.Add(jumpPad.GetClientID(), jumpPad);
        }

        var teleporters = FindObjectsOfType(typeof(SO_Teleporter));
        foreach (SO_Teleporter teleporter in teleporters)
        {
            Teleporters.Add(teleporter.GetClientID(), teleporter);
        }

        var grenadeLaunchers = FindObjectsOfType(typeof(SO_GrenadeLauncher));
        foreach (SO_GrenadeLauncher grenadeLauncher in grenadeLaunchers)
        {
            GrenadeLaunchers.Add(grenadeLauncher.GetClientID(), grenadeLauncher);
        }

        if (!AllowPickups)
        {
            var pickups = FindObjectsOfType(typeof(SO_PickupSpawnerBase));
            foreach (SO_PickupSpawnerBase pickup in pickups)
            {
                pickup.gameObject.SetActiveRecursively(false);
            }
        }

        ServerTimeController.FindObjects();
    }

    /// <summary>
    /// The fixed 50 ms tick from OnUpdate is forwarded only when a local player exists.
    /// </summary>
    public void ClientTickUpdate()
    {
        if (LocalPlayer != null)
        {
            LocalPlayer.ClientTickUpdate();
        }
    }

    /// <summary>
    /// A known remote shooter plays the shot. In the editor, the local player's own confirmed shots
    /// are drawn as blue rays from the source to each hit endpoint for 10 seconds.
    /// </summary>
    public void ProcessWorldShotFiredEvent(WorldShotFired worldShotFired)
    {
        RemotePlayer remotePlayer = null;
        if (RemotePlayers.TryGetValue(worldShotFired.SourcePlayerId, out remotePlayer))
        {
            remotePlayer.Fire(worldShotFired);
        }
        if (LocalPlayer != null && worldShotFired.SourcePlayerId == LocalPlayer.ServerId && Application.isEditor)
        {
            foreach (Twitch.Math.Vector3 hitEnd in worldShotFired.HitEndpoints)
            {
                Vector3 endPos = Vector3Utilities.ToUnityVector(hitEnd) - Vector3Utilities.ToUnityVector(worldShotFired.SourcePosition);
                Debug.DrawRay(Vector3Utilities.ToUnityVector(worldShotFired.SourcePosition), endPos, Color.blue, 10.0f);
            }
        }

    }

    #endregion

    /// <summary>
    /// Counts one more award of this code. The first award adds the entry with a count of 1.
    /// </summary>
    public void AddAward(GameplayAwardCodes awardCode)
    {
        int awardCountForCode = 0;
        if (awardsEarnedThisRound.TryGetValue(awardCode, out awardCountForCode))
        {
            awardsEarnedThisRound[awardCode] = awardCountForCode + 1;
        }
        else
        {
            awardsEarnedThisRound.Add(awardCode, 1);
        }
    }

    /// <summary>
    /// Marks the local player as being pwned and stores how far the pwn would run past the respawn
    /// time, only when positive. For example, 3 seconds dead plus a 5 second pwn against a respawn
    /// at 6 seconds gives 2 seconds of overtime.
    /// </summary>
    public void HandleGettingPwned(float duration)
    {
        if (LocalPlayer != null)
        {
            LocalPlayer.isBeingPwned = true;

            var remainingDeadTimeAfterBeingPwned = LocalPlayer.SecondsPlayerHasBeenDead + duration - LocalPlayer.SecondsTillPlayerRespawn;
            if(remainingDeadTimeAfterBeingPwned > 0)
            {
                LocalPlayer.PwnOvertime = remainingDeadTimeAfterBeingPwned;
            }
        }
    }
    /// <summary>
    /// Clears the overtime whether or not the pwn succeeded.
    /// </summary>
    public void HandleStoppdGettingPwned(bool succeeded)
    {
        if (LocalPlayer != null)
        {
            LocalPlayer.PwnOvertime = 0;
        }
    }
    /// <summary>
    /// Unknown player ids report not dead.
    /// </summary>
    public bool IsPlayerDead(int playerId)
    {
        if (LocalPlayer != null &&
           LocalPlayer.ServerId == playerId)
        {
            return LocalPlayer.IsDead;
        }
        else if (RemotePlayers.ContainsKey(playerId))
        {
            return RemotePlayers[playerId].IsDead;
        }

        return false;
    }

    /// <summary>
    /// Returns null for every id.
    /// </summary>
    public int? GetPlayerLevel(int playerId)
    {
        return null;
    }

    public void PlayerLoadoutChanged()
    {
        if (LocalPlayer != null)
        {
            LocalPlayer.SendUpdatedLoadout();
        }
    }

    /// <summary>
    /// Votes are sent only in Custom sessions, the same rule AllowMapVoting reports.
    /// </summary>
    public void MapVote(string mapId)
    {
        if (SessionType == SessionTypes.Custom)
        {
            var message = new MapVoteRequest();
            message.MapId = mapId;
            Client.CallOperation(OpCode.MapVote, message, true);
        }
    }

    public bool AllowMapVoting()
    {
        return SessionType == SessionTypes.Custom;
    }

    /// <summary>
    /// Runs once per session: it sets Quitting, clears any open popups, and goes to the main menu.
    /// QuitAndReconnect below does the same but goes to the Steam login state.
    /// </summary>
    public virtual void Quit()
    {
        if (!Quitting)
        {
            Quitting = true;
            if (PopupLayerMediator.veryNiceInstance != null)
            {
                PopupLayerMediator.veryNiceInstance.ClearAllPopups();
            }
            GoToGameStateSignal.Dispatch(new GameStateMainMenuData());
        }
    }

    public virtual void QuitAndReconnect()
    {
        if (!Quitting)
        {
            Quitting = true;
            if (PopupLayerMediator.veryNiceInstance != null)
            {
                PopupLayerMediator.veryNiceInstance.ClearAllPopups();
            }
            GoToGameStateSignal.Dispatch(new GameStateSteamLoginData());
        }
    }

    /// <summary>
    /// True only in JoinedSession; this gates the fixed tick and the time sync in OnUpdate.
    /// </summary>
    public bool IsInServerGameSession
    {
        get
        {
            return CurrentState == GameSessionState.JoinedSession;
        }
    }

    private bool isOfflineSession;
    public bool IsOfflineSession
    {
        get { return (isOfflineSession); }
        set { isOfflineSession = value; }
    }

    public bool IsAISession
    {
        get
        {
            return (this is AiGameSession);
        }
    }

    public bool IsTdAISession
    {
        get
        {
            return (this is TdAiGameSession);
        }
    }

    public string ServerIP
    {
        get
        {
            return serverIP;
        }
    }

    public Guid SessionID
    {
        get
        {
            return sessionID;
        }
    }

    public TwitchClient Client
    {
        get
        {
            return client;
        }
    }

    public string LevelName
    {
        get
        {
            return levelName;
        }
    }

    public MapDefinition MapDefinition
    {
        get
        {
            return mapDefinition;
        }
    }
    public GameTypes GameType
    {
        get;
        protected set;
    }

    public SessionTypes SessionType
    {
        get;
        protected set;
    }

    private MapSpecificSettings mapSpecificSettings = new MapSpecificSettings();

    public MapSpecificSettings MapSettings
    {
        get { return (mapSpecificSettings); }
    }

    /// <summary>
    /// Prefers the spectator's camera, then the local player's main camera, and falls back to
    /// Camera.main.
    /// </summary>
    public Camera CurrentCamera
    {
        get
        {
            if (Spectator != null)
            {
                return Spectator.GetComponent<Camera>();
            }
            if (LocalPlayer != null && LocalPlayer.MainCamera != null)
            {
                return LocalPlayer.MainCamera;
            }
            return Camera.main;
        }
    }

    /// <summary>
    /// These rule properties read Settings directly and need it to be set; only GameTypeDisplayName
    /// tolerates null.
    /// </summary>
    public bool AllowRespawn
    {
        get
        {
            return Settings.AllowRespawns;
        }
    }

    public bool AllowPickups
    {
        get
        {
            return Settings.AllowPickups;
        }
    }

    public bool AllowConsumables
    {
        get
        {
            // A local player flagged IsTerminator may never use consumables, whatever the
            // variation allows.
            if (LocalPlayer != null && LocalPlayer.IsTerminator)
            {
                return false;
            }
            return Settings.AllowConsumables;
        }
    }

    public string GameTypeDisplayName
    {
        get
        {
            return Settings == null ? string.Empty : Settings.DisplayName;
        }
    }

    public bool DisplayMinimap
    {
        get
        {
            return Settings.DisplayMinimap;
        }
    }

    public bool IsArmorVisible
    {
        get
        {
            return Settings.DisplayArmor;
        }
    }

    public int MinPlayersOnTeam
    {
        get
        {
            return Settings.MinPlayersOnTeam;
        }
    }

    public bool ForceRespawn
    {
        get
        {
            return Settings.ForceRespawn;
        }
    }

    public bool IsTeamGame
    {
        get
        {
            return GameTypeUtilities.IsTeamGame(GameType);
        }
    }

    /// <summary>
    /// Remote state is shown 200 ms behind the server clock, so most displayed samples have already
    /// arrived. For example, server time 10000 gives client time 9800, and with no peer the result
    /// is -200.
    /// </summary>
    public int ClientSimulationTimeInMS
    {
        get
        {
            return ServerTimeInMS - 200;
        }
    }

    /// <summary>
    /// Returns 0 when there is no client or peer.
    /// </summary>
    public virtual int ServerTimeInMS
    {
        get
        {
            if (Client == null || Client.Peer == null)
            {
                return(0);
            }
            return Client.Peer.ServerTimeInMilliSeconds;
        }
    }

    /// <summary>
    /// Estimates one-way latency as half the round trip. For example, 80 ms RTT gives 40.
    /// </summary>
    public int ServerPing
    {
        get
        {
            if (Client == null || Client.Peer == null)
            {
                return(0);
            }
            return Client.Peer.RoundTripTime / 2;
        }
    }

    /// <summary>
    /// Estimated server time when a message sent now arrives. For example, server time 10000 with a
    /// 40 ms ping gives 10040.
    /// </summary>
    public int TimestampForMessagesToServer
    {
        get
        {
            return ServerTimeInMS + ServerPing;
        }
    }

    /// <summary>
    /// True whenever a client and its peer object exist; it does not look at the client's
    /// ConnectionStates.
    /// </summary>
    public bool Connected
    {
        get
        {
            return Client != null && Client.Peer != null;
        }
    }

    private bool castVote;

    private bool isSpectator;

    private String Password;

    /// <summary>
    /// Kicking is allowed only during an active round, if no kick was initiated this round, and
    /// while no kick is in progress. OnRoundStart clears the per-round flag.
    /// </summary>
    public bool AllowKicking
    {
        get
        {
            if (CurrentRoundState != RoundState.StateEnum.Active)
            {
                return false;
            }
            if (initiatedKickThisRound)
            {
                return false;
            }
            return currentKickEvent == null;
        }
    }

    private KickInitiatedEvent currentKickEvent;
    private bool initiatedKickThisRound;

    /// <summary>
    /// Turns on the per-player timing panel drawn by OnGUI.
    /// </summary>
    private bool debugStatsVisible = false;
}
