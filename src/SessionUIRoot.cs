/*
 * Runs the in-match UI as a state machine over SessionUIStates. It shows and hides the scoreboard,
 * death, end-of-round and pause screens through ToggleUIVisibilitySignal as states are entered and
 * left. Static Allow* properties read the singleton's state, chat focus and a small pwn movement
 * lock, so gameplay code can ask whether input applies. InitSession is expected before the PLAYING
 * state, since Update and most event handlers use currentSession without a null check. Each frame,
 * Update reads pause, scoreboard, pwn and chat keys, then sets the cursor, reticle and pwn prompt.
 * Session, player-list and server events are forwarded to the HUD, kill feed or signals; some also
 * change state.
 */
using System;
using UnityEngine;
using IxroNix;
using IxroNix.Data;
using Twitch.DataContracts;
using Twitch;
using UnityEngine.EventSystems;
using Twitch.DataContracts.GameServer;
using Cinemachine;

/// <summary>
/// Handles gameplay/end of match UI, connecting it with required data/model in the game, and accepting input when appropriate.
/// </summary>
public partial class SessionUIRoot : UIGenericRootStateMachine<SessionUIRoot, SessionUIStates>
{
    /// <summary>
    /// Registered as the view for PLAYING in Init and the target of most forwarded session events.
    /// </summary>
    [SerializeField] private GameplayHUD hud;
    public GameplayHUD HUD { get { return this.hud; } }

    /// <summary>
    /// The chat's IsTakingInput and WasTakingInput flags gate look, movement and all key handling
    /// below.
    /// </summary>
    public ChatCanvas Chat { get { return this.chat; } }

    [SerializeField] private UnityEngine.Camera uiCamera;
    public UnityEngine.Camera UICamera { get { return this.uiCamera; } }

    /// <summary>
    /// Switched off and on again in Init.
    /// </summary>
    [SerializeField]
    private EventSystem eventSystem;

    /// <summary>
    /// Receives kill and pickup entries, and is moved to its alternate anchor while the death
    /// screen is shown.
    /// </summary>
    public KillFeedDisplay KillFeedDisplay { get { return this.killFeedDisplay; } set { this.killFeedDisplay = value; } }

    /// <summary>
    /// Time.time deadline set on entering DEATHSCREEN, read only by AllowLookInput. Example:
    /// entering at 42.0 gives 43.0, so look input stays allowed on the death screen until then.
    /// </summary>
    private float deathScreenInputLockedUntill = 0;
    private const float DEATHSCREEN_LOCK_TIME = 1.0f;

    /// <summary>
    /// True only when both movement and look are allowed.
    /// </summary>
    public static bool AllowFPSInput { get { return AllowMovementInput && AllowLookInput; } }
    public static bool AllowMovementInput
    {
        // Reading this property also refreshes the pwn lock's ok flags, because InputLocked calls
        // UpdateOkStates on the stored struct field.
        get { return SessionUIRoot.Instance.CurrentState == SessionUIStates.PLAYING && !SessionUIRoot.Instance.chat.IsTakingInput && !SessionUIRoot.Instance.pwnInput.InputLocked; }
    }
    public static bool AllowLookInput
    {
        // Look is allowed in PLAYING, or in DEATHSCREEN only before deathScreenInputLockedUntill,
        // and only while the pwn picker, chat and tutorial mouse block are all inactive.
        get { return (SessionUIRoot.Instance.CurrentState == SessionUIStates.PLAYING || (SessionUIRoot.Instance.CurrentState == SessionUIStates.DEATHSCREEN && Time.time < SessionUIRoot.Instance.deathScreenInputLockedUntill)) && !SessionUIRoot.Instance.ShowPwnPicker && !SessionUIRoot.Instance.chat.IsTakingInput && !GameplayTutorialManager.IsBlockingMouseInput; } //Disable look input while in PWNPicker
    }

    public static bool AllowThirdPersonLookInput
    {
        get
        {
            // Unlike AllowLookInput, this ignores chat, the picker and the death-screen window.
            var result = (SessionUIRoot.Instance.CurrentState == SessionUIStates.PLAYING);
            return result;
        }
    }

    public static bool AllowWorldUI { get { return true; } }

    /// <summary>
    /// Only the SPECTATING state counts; DEATHSCREEN does not.
    /// </summary>
    public static bool IsSpectating { get { return SessionUIRoot.Instance.CurrentState == SessionUIStates.SPECTATING; } }

    /// <summary>
    /// Shows or hides a screen by NavigableType; every scoreboard and overlay change in this class
    /// goes through it.
    /// </summary>
    [Inject]
    public ToggleUIVisibilitySignal ToggleUIVisibilitySignal { get; set; }

    [Inject]
    public LocalPlayerKilledSignal LocalPlayerKilledSignal { get; set; }

    [Inject]
    public EndOfRoundLootSignal EndOfRoundLootSignal { get; set; }
    
    private bool showScoreboard;
    /// <summary>
    /// Dispatches only when the value changes, so HandleInput can assign the held-button state
    /// every frame without re-sending the signal.
    /// </summary>
    public bool ShowScoreboard
    {
        get { return this.showScoreboard; }
        set
        {
            if (this.showScoreboard != value) {
                this.showScoreboard = value;
                this.ToggleUIVisibilitySignal.Dispatch(NavigableType.Scoreboard, this.showScoreboard);
            }
        }
    }

    private bool showPwnPicker;
    /// <summary>
    /// Forwards to the HUD only on change, for the same reason as ShowScoreboard.
    /// </summary>
    public bool ShowPwnPicker
    {
        get { return this.showPwnPicker; }
        set
        {
            if (this.showPwnPicker != value)
            {
                this.showPwnPicker = value;
                this.HUD.SetPwnPicker(value);
            }
        }
    }

    /// <summary>
    /// Update returns at once in NONE, so in this state no input is read and the cursor is left as
    /// it is.
    /// </summary>
    protected override SessionUIStates DefaultState { get { return SessionUIStates.NONE; } }
    protected override bool UseDefaultState { get { return true; } }

    protected override void Init()
    {
        // Keeps this root and its children alive across scene loads, so one instance serves every
        // match.
        DontDestroyOnLoad(this.gameObject);
        // The HUD is registered before base.Init runs.
        RegisterState(this.hud, SessionUIStates.PLAYING);

        // Deactivating and reactivating the object makes Unity run the event system's OnDisable
        // and OnEnable once.
        this.eventSystem.gameObject.SetActive(false);
        this.eventSystem.gameObject.SetActive(true);

        // Chat starts hidden; OnEnterGameState shows it when a match begins.
        chat.HideChat();

        base.Init();
    }

    /// <summary>
    /// True only when the session is an OfflineGameSession flagged IsTutorial. A null session or
    /// any other type gives false. Called once from InitSession to fill isInTutorial.
    /// </summary>
    private bool CheckIfTutorial()
    {
       if (currentSession == null)
        {
            return false;
        }
        
        var offlineSession = currentSession as OfflineGameSession;
        if (offlineSession != null)
        {
            return offlineSession.IsTutorial;
        }

        return false;
    }

    /// <summary>
    /// The base transition runs first, then the side effects for each state. NONE, ENDOFROUND and
    /// PAUSE close the scoreboard, so a held scoreboard does not stay on top of those screens.
    /// </summary>
    protected override void EnterState(SessionUIStates state)
    {
        base.EnterState(state);
        switch (state)
        {
            case SessionUIStates.NONE:
                this.ShowScoreboard = false;
                break;
            case SessionUIStates.SPECTATING:
                break;
            case SessionUIStates.PLAYING:
                this.wasSpectating = false;
                break;
            case SessionUIStates.DEATHSCREEN:
                this.ToggleUIVisibilitySignal.Dispatch(NavigableType.DeathScreen, true);
                this.killFeedDisplay.SetAltAnchor(true);
                // Opens the window in which AllowLookInput still permits looking on the death
                // screen.
                this.deathScreenInputLockedUntill = Time.time + DEATHSCREEN_LOCK_TIME;
                break;
            case SessionUIStates.ENDOFROUND:
                this.ShowScoreboard = false;
                this.ToggleUIVisibilitySignal.Dispatch(NavigableType.EndOfRoundScreen, true);
                break;
            case SessionUIStates.PAUSE:
                this.ShowScoreboard = false;
                this.ToggleUIVisibilitySignal.Dispatch(NavigableType.PauseScreen, true);
                break;
        }
    }

    /// <summary>
    /// Undoes what EnterState dispatched for the same state, so each screen signalled visible on
    /// entry is signalled hidden on exit.
    /// </summary>
    protected override void ExitState(SessionUIStates state)
    {
        base.ExitState(state);
        switch (state)
        {
            case SessionUIStates.NONE:
                break;
            case SessionUIStates.SPECTATING:
                // Lets OnReturnFromPause send the player back to spectating after a pause.
                this.wasSpectating = true;
                break;
            case SessionUIStates.PLAYING:
                break;
            case SessionUIStates.DEATHSCREEN:
                this.ToggleUIVisibilitySignal.Dispatch(NavigableType.DeathScreen, false);
                this.killFeedDisplay.SetAltAnchor(false);
                break;
            case SessionUIStates.ENDOFROUND:
                this.ToggleUIVisibilitySignal.Dispatch(NavigableType.EndOfRoundScreen, false);
                break;
            case SessionUIStates.PAUSE:
                this.ToggleUIVisibilitySignal.Dispatch(NavigableType.PauseScreen, false);
                break;
        }
    }

    private bool wasSpectating = false;
    /// <summary>
    /// Order matters: input is handled first, so a pause or state change from this frame's keys
    /// already affects the picker, cursor and reticle steps after it.
    /// </summary>
    private void Update()
    {
        if (this.CurrentState == SessionUIStates.NONE)
        {
            return;
        }

        this.HandleInput();

        // The pwn picker is forced closed on the death, pause and end-of-round screens, even if
        // the button is still held.
        if (this.ShowPwnPicker && ((SessionUIRoot.Instance.CurrentState == SessionUIStates.DEATHSCREEN) || SessionUIRoot.Instance.CurrentState == SessionUIStates.PAUSE || SessionUIRoot.Instance.CurrentState == SessionUIStates.ENDOFROUND))
        {
            this.ShowPwnPicker = false;
        }

        // The cursor is locked and hidden while look input is allowed or the picker is open;
        // otherwise it is freed and shown.
        if ((SessionUIRoot.AllowLookInput || this.ShowPwnPicker) && this.CurrentState != SessionUIStates.NONE)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        // The reticle shows only in PLAYING with look allowed, while not zooming and with the
        // scoreboard hidden. The guards skip this step when there is no session, local player or
        // equipped weapon.
        if (this.currentSession != null && this.currentSession.LocalPlayer != null && this.currentSession.LocalPlayer.EquippedWeapon != null)
        {
            this.currentSession.LocalPlayer.EquippedWeapon.Reticle.IsVisible = AllowLookInput && this.CurrentState == SessionUIStates.PLAYING && !LocalPlayer.Instance.IsZooming && !this.ShowScoreboard;
        }

        if (this.CurrentState == SessionUIStates.PLAYING)
        {
            // The prompt is shown while any pwn target is in range, unless the local player is
            // already pwning.
            bool anyPwnPromptsInRange = this.currentSession.AnyPwnPromptsInRange;
            this.HUD.SetPwnPrompt(anyPwnPromptsInRange && LocalPlayer.Instance.PlayerState != PlayerStates.Pwning);
        }
    }

    /// <summary>
    /// Locks movement after a pwn starts. The lock lasts at least INPUT_FREEZE_TIME seconds and
    /// until every axis that was non-zero at the start reads a different value. Example: a pwn
    /// starts while holding forward with X 0 and Y 1. X is ok at once, Y is not, so movement stays
    /// locked for 0.5 s and until Y stops reading 1.
    /// </summary>
    [Serializable]
    private struct PWNInputState
    {
        /// <summary>
        /// Set when a press starts a pwn. While it is set, HandleInput leaves the picker alone; it
        /// is cleared once the player state becomes Pwning.
        /// </summary>
        public bool thisPressInitiated;
        private float timeInitiated;
        private float xInput, yInput;
        private bool xOk;
        private bool yOk;
        private const float INPUT_FREEZE_TIME = 0.5f; //seconds

        /// <summary>
        /// Refreshes the ok flags first, then reports locked while inside the freeze window or
        /// while either axis is not yet ok.
        /// </summary>
        public bool InputLocked
        {

            get
            {
                this.UpdateOkStates();
                return (Time.time < this.timeInitiated + INPUT_FREEZE_TIME) || !this.yOk || !this.xOk;
            }
        }

        /// <summary>
        /// Clears the lock. A start time of -1 puts the window end at -0.5, which Time.time never
        /// falls below. thisPressInitiated is not touched here.
        /// </summary>
        public void Reset()
        {
            this.timeInitiated = -1;
            this.xInput = 0;
            this.yInput = 0;
            this.xOk = true;
            this.yOk = true;
        }

        /// <summary>
        /// Takes a snapshot of both axes. An axis at zero counts as ok at once; any other axis must
        /// change before movement is unlocked.
        /// </summary>
        public void PwnStarted()
        {
            this.xInput = InputManager.AdjustedMovementX;
            this.yInput = InputManager.AdjustedMovementY;
            this.xOk = Mathf.Approximately(this.xInput, 0);
            this.yOk = Mathf.Approximately(this.yInput, 0);

            this.thisPressInitiated = true;
            this.timeInitiated = Time.time;
        }

        /// <summary>
        /// The flags only ever go from false to true. The comparison is exact, so any different
        /// reading releases the axis, and it stays released until the next PwnStarted.
        /// </summary>
        public void UpdateOkStates()
        {
            if (!this.xOk)
            {
                this.xOk = !(this.xInput == InputManager.AdjustedMovementX);
            }

            if (!this.yOk)
            {
                this.yOk = !(this.yInput == InputManager.AdjustedMovementY);
            }
        }
    }

    /// <summary>
    /// Kept as a field, so calls on it change this stored value in place rather than a copy.
    /// </summary>
    private PWNInputState pwnInput;

    /// <summary>
    /// When set, a pwn press flags the tutorial trigger instead of asking the session to pwn.
    /// </summary>
    private bool isInTutorial;
    private GameSession currentSession;
    /// <summary>
    /// Passing the current session again returns early, so the client handlers are not added twice.
    /// With a null Client, no events are subscribed and this root gets no server events.
    /// </summary>
    public void InitSession(GameSession session)
    {
        if (currentSession == session)
        {
            return;
        }

        currentSession = session;

        Debug.Log("INIT SESSION");
        
        if (currentSession.Client != null)
        {
            Debug.Log("INIT SESSION CALLBACKS");

            currentSession.Client.EventReceived += this.OnTwitchEventRecieved;
            currentSession.Client.ChatMessageReceived += this.OnTwitchChatRecieved;
        }

        isInTutorial = CheckIfTutorial();
    }

    //Events coming from the session
    public void OnEnterGameState()
    {
        // Switches to PLAYING and resets the HUD for a new game. It shows chat on the global
        // channel and sets the spam warning count back to zero.
        this.SetState(SessionUIStates.PLAYING);
        this.HUD.ResetToDefault();
        this.HUD.OnGameStarted();
        this.chat.ShowChat(false, ChatMessageChannel.Global);
        this.chat.SpamNumWarnings = 0;
    }

    //Events coming from the session
    public void OnLeaveGameState()
    {
        // NONE stops Update's per-frame work. Everything under the UI manager's HUD container is
        // destroyed and all buffs are cleared from the HUD.
        this.SetState(SessionUIStates.NONE);
        GameObjectUtilities.DestroyAllChildren(UIManager.Instance.HUDContainer);
        this.HUD.RemoveAllBuffs();
    }

    /// <summary>
    /// Only five codes are acted on: team score, game event result, round award, player killed and
    /// buff applied; every other code falls through. Any exception while decoding or handling is
    /// logged and not rethrown, so it never reaches the client that raised the event.
    /// </summary>
    public void OnTwitchEventRecieved(ExitGames.Client.Photon.EventData eventData)
    {
        EventCode code = (EventCode)eventData.Code;
        try
        {
            switch (code)
            {
                case EventCode.PlayerStartJoin:
                    break;
                case EventCode.PlayerJoinSnapshot:
                    break;
                case EventCode.PlayerSpawned:
                    break;
                case EventCode.PlayerLeft:
                    break;
                case EventCode.PlayerDataUpdate:
                    break;
                case EventCode.PlayerTeamUpdated:
                    break;
                case EventCode.TeamUpdated:
                    break;
                case EventCode.TeamScoreUpdate:
                    // Team scores and kills are decoded with DataContract; awards, loot and buffs
                    // use CompactDataContract.
                    TeamScoreData teamScore = DataContract.FromParams<TeamScoreData>(eventData.Parameters);
                    this.OnEventTeamScoreUpdated(teamScore);
                    break;
                case EventCode.TeamObjectiveUpdated:
                    break;
                case EventCode.ChatMsgEventId:
                    break;
                case EventCode.StartRound:
                    break;
                case EventCode.CountdownRound:
                    break;
                case EventCode.EndRound:
                    break;
                case EventCode.EnterGameState:
                    break;
                case EventCode.LeaveGameState:
                    break;
                case EventCode.EnterMovingState:
                    break;
                case EventCode.LeaveMovingState:
                    break;
                case EventCode.EnterZoomingState:
                    break;
                case EventCode.LeaveZoomingState:
                    break;
                case EventCode.EnterFiring:
                    break;
                case EventCode.LeaveFiring:
                    break;
                case EventCode.EnterReloadingState:
                    break;
                case EventCode.LeaveReloadingState:
                    break;
                case EventCode.EnterSwitchingWeaponState:
                    break;
                case EventCode.LeaveSwitchingWeaponState:
                    break;
                case EventCode.EnterDeadState:
                    break;
                case EventCode.LeaveDeadState:
                    break;
                case EventCode.EnterFlagHolderState:
                    break;
                case EventCode.LeaveFlagHolderState:
                    break;
                case EventCode.TriggerReload:
                    break;
                case EventCode.FlagHasBeenReturned:
                    break;
                case EventCode.GameEventResult:
                    AwardData gameEventAwardData = CompactDataContract.FromParams<AwardData>(eventData.Parameters);
                    OnEventAwardRecieved(gameEventAwardData);
                    break;
                case EventCode.GameEventHighScore:
                    break;
                case EventCode.RoundAwardData:
                    LootPackage roundAwardData = CompactDataContract.FromParams<LootPackage>(eventData.Parameters);
                    OnEventRoundAwardRecieved(roundAwardData);
                    break;
                case EventCode.ClientShoot:
                    break;
                case EventCode.StartPWNEvent:
                    break;
                case EventCode.CancelPWNEvent:
                    break;
                case EventCode.PWNFinishedEvent:
                    break;
                case EventCode.PWNChanneling:
                    break;
                case EventCode.PlayerKilled:
                    {
                        PlayerKilled playerKilled = DataContract.FromParams<PlayerKilled>(eventData.Parameters);
                        this.OnEventPlayerKilled(playerKilled);
                        break;
                    }
                case EventCode.PwnPlayer:
                    break;
                case EventCode.ApplyPlayerBuff:
                    ApplyPlayerBuff applyPlayerBuff = CompactDataContract.FromParams<ApplyPlayerBuff>(eventData.Parameters);
                    this.OnEventApplyPlayerBuff(applyPlayerBuff);
                    break;
                case EventCode.RemovePlayerBuff:
                    break;
                case EventCode.BaseCapturePointUpdate:
                    break;
                case EventCode.BaseEntityRemoved:
                    break;
                case EventCode.BaseEntityAdded:
                    break;
                case EventCode.BaseEntityUpdated:
                    break;
                case EventCode.WaveBegin:
                    break;
                case EventCode.BotSpawned:
                    break;
                case EventCode.WaveEnd:
                    break;
                case EventCode.WavePause:
                    break;
                case EventCode.BotCountUpdated:
                    break;
                case EventCode.PlayerBaseDamaged:
                    break;
                case EventCode.VerifyTwitchToken:
                    break;
                case EventCode.VerifyTwitchTokenResponse:
                    break;
                case EventCode.GetTwitchProfile:
                    break;
                case EventCode.GetTwitchProfileResponse:
                    break;
                case EventCode.GetBans:
                    break;
                case EventCode.GetBansResponse:
                    break;
                case EventCode.BanTwitchUser:
                    break;
                case EventCode.GetLogs:
                    break;
                case EventCode.GetLogsResponse:
                    break;
                case EventCode.GameServerReady:
                    break;
                case EventCode.GameServerShutdown:
                    break;
                case EventCode.ClientReady:
                    break;
                case EventCode.ClientServerClockSyncResponse:
                    break;
                case EventCode.ClientCatchupRequestGameState:
                    break;
                case EventCode.ClientCatchupEvents:
                    break;
                case EventCode.ClientCatchupResponse:
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // The log holds the event name, the unwound exception details, and one key=value line
            // for each entry in the exception's Data.
            string msg = "Failed to process EventCode: " + code.ToString() + Environment.NewLine;
            msg += StringUtilities.UnwindExceptionDetails(ex);
            foreach (System.Collections.DictionaryEntry entry in ex.Data)
            {
                msg += "  EXCEPTION.DATA[" + entry.Key.ToString() + "]=" + entry.Value.ToString() + Environment.NewLine;
            }
            Debug.LogError(msg);
        }
    }

    /// <summary>
    /// Every kill goes to the feed. If the local player died, the signal fires before the switch to
    /// DEATHSCREEN. If the local player was the killer, a kill notice names the victim. A self-kill
    /// matches the first branch, so it shows no kill notice.
    /// </summary>
    public void OnEventPlayerKilled(PlayerKilled playerKilled)
    {
        this.KillFeedDisplay.AddKillFeed(playerKilled.KillerPlayerId, playerKilled.DeadPlayerId, playerKilled.KillingWeaponId);

        if (playerKilled.DeadPlayerId == this.currentSession.LocalPlayer.ServerId)
        {
            this.LocalPlayerKilledSignal.Dispatch(playerKilled);
            this.SetState(SessionUIStates.DEATHSCREEN);
        }
        else if (playerKilled.KillerPlayerId == this.currentSession.LocalPlayer.ServerId)
        {
            string deadPlayerName = this.currentSession.GetPlayerName(playerKilled.DeadPlayerId);
            this.HUD.AddKillNotification(deadPlayerName, playerKilled.DamageFlags);
        }
    }

    /// <summary>
    /// Feeds every player's buff pickups, not only the local player's.
    /// </summary>
    public void OnEventApplyPlayerBuff(ApplyPlayerBuff applyPlayerBuff)
    {
        this.KillFeedDisplay.AddPickupFeed(applyPlayerBuff.PlayerId, applyPlayerBuff.BuffId);
    }

    public void OnEventAwardRecieved(AwardData awardData)
    {
        this.HUD.AddAwardNotification(awardData);
    }

    /// <summary>
    /// The win argument can only be raised to true, never lowered. In team games, a null local
    /// player counts as a win; otherwise the winning team must match the local team. Otherwise the
    /// local player must be the top player. Example: free-for-all with the local player second
    /// gives won equal to win.
    /// </summary>
    public void OnEventRoundAwardRecieved(LootPackage lootPackage, bool win = false)
    {
        bool won = win;
        if (this.currentSession.IsTeamGame)
        {
            if (this.currentSession.LocalPlayer == null)
            {
                won = true;
            }
            else if (this.currentSession.ScoreboardData.GetWinningTeam() == this.currentSession.LocalPlayer.Team)
            {
                won = true;
            }
        }
        else
        {
            if (this.currentSession.ScoreboardData.GetTopPlayer().IsLocalPlayer)
            {
                won = true;
            }
        }

        this.EndOfRoundLootSignal.Dispatch(lootPackage, won);
    }

    public void OnTwitchChatRecieved(ChatMessage message)
    {
    }

    public void OnRoundSetup(RoundState roundState)
    {
        this.HUD.SetRoundState(roundState);
    }

    public void OnRoundCountdown(RoundState roundState)
    {
        this.HUD.SetRoundState(roundState);
    }

    public void OnRoundStart(RoundState roundState)
    {
        this.HUD.SetRoundState(roundState);
    }

    /// <summary>
    /// Setup, countdown and start only refresh the HUD; only the round end also changes state.
    /// </summary>
    public void OnRoundEnd(RoundState roundState)
    {
        this.HUD.SetRoundState(roundState);
        this.SetState(SessionUIStates.ENDOFROUND);
    }

    public void OnEventTeamScoreUpdated(TeamScoreData teamScore)
    {
        this.HUD.SetTeamScores(teamScore);
    }

    public void OnLocalPlayerAddBuff(PlayerBuff playerBuff)
    {
        this.HUD.AddBuff(playerBuff);
    }

    public void OnLocalPlayerRemoveBuff(PlayerBuff playerBuff)
    {
        this.HUD.RemoveBuff(playerBuff);
    }

    public void OnLocalPlayerTeamChange(TwitchTeams newTeam)
    {
        this.HUD.OnLocalPlayerChangeTeam();
    }

    public void OnLocalFlagStateChange(bool state)
    {
        this.HUD.SetCarryingFlag(state);
    }

    public void OnLocalInflictedDamage(DamageFlags damageFlags)
    {
        this.HUD.ShowBanner(damageFlags);
    }

    public void OnWeaponFired(WeaponSlots slot)
    {
    }

    /// <summary>
    /// The scope overlay is closed and its texture swapped to the new weapon's, so a scoped view
    /// does not carry over. This uses the local player's equipped weapon without a null check.
    /// </summary>
    public void OnWeaponChange()
    {
        this.HUD.SetScopeOverlay(false);
        this.HUD.SetScopeOverlayTexture(LocalPlayer.Instance.EquippedWeapon.ScopeTexture);
        this.HUD.SetWeaponSlot(LocalPlayer.Instance.EquippedWeapon.AssignedSlot);
    }

    /// <summary>
    /// Clearing the pwn lock lets a new life start with free movement even if a pwn was under way
    /// at death.
    /// </summary>
    public void OnRespawn()
    {
        this.SetState(SessionUIStates.PLAYING);
        this.HUD.OnLocalPlayerSpawned();
        this.pwnInput.Reset();
    }

    public void OnWaveStart(int currentWave, int maxWaves)
    {
        this.HUD.SetWaveInfo(currentWave, maxWaves);
    }

    public void WaveBotCountUpdate(int totalBots, int startCount)
    {
        this.HUD.SetWaveBotInfo(totalBots, startCount);
    }

    /// <summary>
    /// Updates the home base numbers and plays the damage bounce on every call.
    /// </summary>
    public void WaveHomeBaseDamaged(int health, int maxHealth)
    {
        this.HUD.SetHomeBaseInfo(health, maxHealth);
        this.HUD.BounceAndIndicateHomeBaseDamage();
    }

    //Events coming from PlayerList
    public void OnPlayerAdded(Player p)
    {
        this.HUD.OnPlayerAdded(p);
    }

    public void OnPlayerRemoved(Player p)
    {
        this.HUD.OnPlayerRemoved(p);
    }

    public void OnPlayerUpdateHealth(Player p)
    {
        HUD.OnPlayerUpdateHealth(p);
    }

    public void OnPlayerUpdateName(Player p)
    {
        HUD.OnPlayerUpdateName(p);
    }

    /// <summary>
    /// A time of -1 is passed to the HUD unchanged when the caller gives none.
    /// </summary>
    public void OnPlayerPwnState(Player p, bool state, float time = -1)
    {
        HUD.OnPlayerPwnState(p, state, time);
    }

    /// <summary>
    /// Success and cancellation both clear the movement lock, so a finished pwn never leaves
    /// movement locked for the rest of the window.
    /// </summary>
    public void OnLocalPwnSucceeded(string lastPlayersBeingPwned)
    {
        HUD.PwnSucceeded(lastPlayersBeingPwned);
        this.pwnInput.Reset();
    }

    public void OnLocalPwnCancelled()
    {
        HUD.PwnCancelled();
        this.pwnInput.Reset();
    }

    public void OnLocalPwnProgress (float progress)
    {
        HUD.PwnProgress(progress);
    }

    public void OnLocalPwnSetPlayers (string lastPlayersBeingPwned)
    {
        HUD.PwnSetPlayers(lastPlayersBeingPwned);
    }

    /// <summary>
    /// Hides all four screens so nothing from a previous session stays visible. The HUD's game type
    /// is read from GameSession.Instance.
    /// </summary>
    public void OnGameSessionStarted(GameTypes gameType)
    {
        this.ToggleUIVisibilitySignal.Dispatch(NavigableType.Scoreboard, false);
        this.ToggleUIVisibilitySignal.Dispatch(NavigableType.EndOfRoundScreen, false);
        this.ToggleUIVisibilitySignal.Dispatch(NavigableType.PauseScreen, false);
        this.ToggleUIVisibilitySignal.Dispatch(NavigableType.DeathScreen, false);

        this.HUD.SetGameType(GameSession.Instance.GameType);
    }

    public void OnReturnFromPause()
    {
        // Calls made outside PAUSE change nothing.
        if (this.CurrentState != SessionUIStates.PAUSE)
        {
            return;
        }

        // Leaving pause goes back to the death screen if the player is dead, to spectating if
        // spectating was left without playing since, and to playing otherwise. wasSpectating is
        // cleared on entering the playing state.
        if (LocalPlayer.Instance != null && LocalPlayer.Instance.IsDead)
        {
            this.SetState(SessionUIStates.DEATHSCREEN);
        }
        else if (this.wasSpectating)
        {
            this.SetState(SessionUIStates.SPECTATING);
        }
        else
        {
            this.SetState(SessionUIStates.PLAYING);
        }
    }

    /// <summary>
    /// Escape and the pause button toggle pause unless chat was taking input, and they are ignored
    /// on the end-of-round screen. The remaining keys are skipped on any frame when chat is, or
    /// just was, taking input.
    /// </summary>
    private void HandleInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || InputManager.GetButtonDown(KeyId.PauseMenu))
        {
            if (!chat.WasTakingInput)
            {
                if (this.CurrentState == SessionUIStates.PAUSE)
                {
                    OnReturnFromPause();
                }
                else if (this.CurrentState != SessionUIStates.ENDOFROUND)
                {
                    this.SetState(SessionUIStates.PAUSE, false);
                }
            }
        }

        if (chat.IsTakingInput || chat.WasTakingInput)
        {
            return;
        }

        // The scoreboard follows the held button only in PLAYING and DEATHSCREEN.
        if (this.CurrentState == SessionUIStates.PLAYING || this.CurrentState == SessionUIStates.DEATHSCREEN)
        {
            bool showingScoreboard = InputManager.GetButton(KeyId.ShowScoreboard);
            this.ShowScoreboard = showingScoreboard;
        }

        if (this.CurrentState == SessionUIStates.PLAYING && LocalPlayer.Instance != null)
        {
            if (LocalPlayer.Instance.PlayerState != PlayerStates.Pwning)
            {
                bool anyPwnPromptsInRange = this.currentSession.AnyPwnPromptsInRange;
                bool pwnButtonHeld = InputManager.GetButton(KeyId.Pwn);
                bool pwnButtonPressed = InputManager.GetButtonDown(KeyId.Pwn);

                // A fresh press with a target in range starts a pwn. Otherwise, if no pwn press is
                // pending, the picker opens only while the button is held and not just pressed,
                // with no target in range. Example: pressing with nothing in range keeps the
                // picker closed on the press frame, opens it on the next held frame, and closes it
                // on release.
                if (pwnButtonPressed && anyPwnPromptsInRange)
                {
                    if (this.isInTutorial)
                    {
                        GameplayTutorialPwnPlayerTrigger.isPwning = true;
                    }
                    else
                    {
                        this.currentSession.PwnAnyInRange();
                        this.pwnInput.PwnStarted();
                    }
                }
                else if (!this.pwnInput.thisPressInitiated)
                {
                    this.ShowPwnPicker = pwnButtonHeld && !pwnButtonPressed && !anyPwnPromptsInRange && !this.pwnInput.thisPressInitiated;
                }
            }
            else
            {
                // Once the player is pwning, the pending-press flag is cleared, so the picker can
                // react again after the pwn ends.
                this.pwnInput.thisPressInitiated = false;
            }
        }

        // Chat keys are ignored while paused. If both keys are pressed in one frame, global chat
        // wins; team chat opens only in team games.
        if (this.CurrentState != SessionUIStates.PAUSE)
        {
            if (InputManager.GetButtonDown(KeyId.Chat))
            {
                this.chat.ShowChat(true, ChatMessageChannel.Global);
            }
            else if (InputManager.GetButtonDown(KeyId.TeamChat))
            {
                if (this.currentSession.IsTeamGame)
                {
                    this.chat.ShowChat(true, ChatMessageChannel.Team);
                }
            }
        }
    }
}
