/*
 * Runs a debug-style main menu drawn with Unity's immediate-mode GUI and sends the player's
 * choices to the home server. OnEnterGameState subscribes to home-server replies and seeds the
 * custom-game map flags. OnGUI then redraws everything on each call: the account header, the
 * quick-play column, the tab strip and the panel for the active tab, all from fields that persist
 * between calls. Buttons either change the profile through ProfileManager or send Matchmake,
 * CreateGameSession or GetSessions requests, and HomeServerManager_OperationResponseReceived turns
 * the replies into a GoToGameStateSignal dispatch or into field changes that the next OnGUI pass
 * shows. OnLeaveGameState removes the reply subscription.
 */
using OpCode = Twitch.DataContracts.HomeServer.OpCode;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Twitch;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using static Twitch.DataContracts.HomeServer.FriendsList;
using Twitch.DataContracts.Profile;
using Random = UnityEngine.Random;

    public class TempMainMenuGameState : GameStateBase
    {
        public TempMainMenuGameState()
        {
            AllowBackgroundLoading = true;
        }
    
        /// <summary>
        /// Filled by injection; OnEnterGameState and OnLeaveGameState use this property directly,
        /// so it must be set before the state is entered.
        /// </summary>
        [Inject]
        public HomeServerManager HomeServerManager { get; set; }

        [Inject]
        public LoadingOverlayHideSignal LoadingOverlayHideSignal { get; set; }

        [Inject]
        public GoToGameStateSignal GoToGameStateSignal { get; set; }

        #region GUI properties

        /// <summary>
        /// All GUIStyle fields start null and are built together on the first OnGUI pass;
        /// headerLabelStyle being null is the single check that triggers that build.
        /// </summary>
        private GUIStyle headerLabelStyle;
        private GUIStyle regularLabelStyle;
        private GUIStyle header2LabelStyle;
        private GUIStyle regular2LabelStyle;
        private GUIStyle toggleStyle;
        private GUIStyle bigButtonStyle;
        private GUIStyle tabButtonStyle;
        private GUIStyle tabSelectedButtonStyle;
        private GUIStyle littleButtonStyle;
        private GUIStyle littleCenteredButtonStyle;
        /// <summary>
        /// A 1x1 texture that OnGUI stretches over the whole screen as a solid background.
        /// </summary>
        private Texture2D backgroundTexture;

        // quick play
        private bool matchmaking;
        /// <summary>
        /// True once a CreateGameSession request has been sent. While set, the custom-game tab
        /// draws a "Creating..." button whose click result is ignored, so a second request cannot
        /// be sent from it.
        /// </summary>
        private bool creatingCustomGame;
        /// <summary>
        /// Quick-play map choice, where null means "ANY" and sends no map filter. DoMatchmake can
        /// also overwrite it from selectedMaps.
        /// </summary>
        private MapDefinition selectedMap;
        /// <summary>
        /// Quick-play game type, where null means "ANY"; a value turns on the game type filter in
        /// DoMatchmake.
        /// </summary>
        private GameTypes? selectedGameType;
        private bool spectate;
        /// <summary>
        /// Custom-game type choice, where null means CreateCustomGame picks a random variation that
        /// allows matchmaking.
        /// </summary>
        private GameTypes? customGameTypeSelection;
        /// <summary>
        /// Set only when a Matchmake reply fails; while it is non-empty the header shows it in red.
        /// </summary>
        private string errorStatus;

        /// <summary>
        /// Recomputed on every custom-game tab pass from selectedMaps: true exactly when no map is
        /// checked.
        /// </summary>
        private bool RandomMap = true;
        /// <summary>
        /// One flag per map available for matchmaking, seeded to false on entering the state. The
        /// custom-game tab reads and writes it, CreateCustomGame sends every checked map, and
        /// DoMatchmake takes its first checked map.
        /// </summary>
        private Dictionary<MapDefinition, bool> selectedMaps = new Dictionary<MapDefinition, bool>();

        private bool RandomGameType = true;
        /// <summary>
        /// The numeric custom-game options are kept as strings because GUI.TextField edits strings;
        /// CreateCustomGame parses them and substitutes defaults for text that does not parse.
        /// </summary>
        private string MaxPlayers = "16";
        private string MinPlayers = "1";
        private string SecondsPerRound = "600";
        private string MaxOCR = "2000";
        private bool AllowPowerupSpawns = true;
        private bool AllowWeaponSpawns = true;
        private bool AllowSpectators = true;
        private bool PasswordProtected = false;
        /// <summary>
        /// Shared by the custom-game password field and the server browser's password window, so
        /// text typed in one appears in the other.
        /// </summary>
        private string Password = string.Empty;
        /// <summary>
        /// When left empty, CreateCustomGame generates a session name from the account name and the
        /// variation's display name.
        /// </summary>
        private string CustomGameName = string.Empty;
        private string MaxLevel = "100";
        private string MinLevel = "0";

        //Server Browser
        private Vector2 serverScroll = Vector2.zero;
        private GUIStyle serverBrowserEntryStyle;
        /// <summary>
        /// The server IP and session id are stored when the player joins a password-protected
        /// session, so RequestPassword, which runs later as a window callback, knows which session
        /// to join.
        /// </summary>
        private string serverBrowserServerIp;
        private List<GetSessionsResponse.Session> sessionList = new List<GetSessionsResponse.Session>();
        private Guid serverBrowserSessionId;

        // Password
        private bool requestPassword;
        /// <summary>
        /// Re-centred each time a protected session's Join is clicked; GUI.Window returns the rect
        /// after any drag, which is written back here.
        /// </summary>
        private Rect passwordWindowRect = new Rect(100, 100, 200, 200);
        
        //weapon tab
        private Vector2 scrollPosition = Vector2.zero;
        /// <summary>
        /// The slot whose owned weapons the inventory list shows; it changes only when a loadout
        /// button is clicked.
        /// </summary>
        private WeaponSlots WeaponSlot;
        /// <summary>
        /// Null until a loadout or inventory weapon is clicked; while null, the weapon-mod panel is
        /// not drawn.
        /// </summary>
        private string WeaponIdFromClick;

        //pwn tab
        private Vector2 pwnScrollPosition = Vector2.zero;
        /// <summary>
        /// Index 0 to 3 of the PWN loadout slot that an inventory click equips into; it starts at
        /// 0, so clicks before choosing a slot fill the first slot.
        /// </summary>
        private int PwnClickIndex;

        // avatar tab
        private Vector2 avatarScrollPosition = Vector2.zero;
        /// <summary>
        /// Body slot whose parts the avatar inventory list shows; it starts on Head.
        /// </summary>
        private BodyPartSlots BodySlot = BodyPartSlots.Head;

        // mod screen
        private Vector2 modScrollPosition = Vector2.zero;

        // current tab
        private TabSelect CurrentTab = TabSelect.Weapons;


        #endregion // GUI properties


        #region GameState base

        /// <summary>
        /// Entry hook: hides the loading overlay, starts listening for home-server replies and
        /// prepares the custom-game map flags.
        /// </summary>
        public override void OnEnterGameState()
        {
            LoadingOverlayHideSignal.Dispatch();
            // The matching removal is in OnLeaveGameState; without it, replies arriving after the
            // state is left would still reach this handler.
            HomeServerManager.OperationResponseReceived += HomeServerManager_OperationResponseReceived;

            // Uses the same AvailableForMatchmaking filter as the custom-game tab. That tab
            // indexes selectedMaps[map] directly, which works only because every map it lists was
            // given an entry here.
            foreach (var map in GlobalGameData.Data.MapsByID.Values.Where(n => n.AvailableForMatchmaking == true))
            {
                selectedMaps[map] = false;
            }
        }

        public override void OnLeaveGameState()
        {
            base.OnLeaveGameState();

            // Unsubscribes so a later Matchmake or CreateGameSession reply cannot dispatch a state
            // change from a menu that is no longer active.
            HomeServerManager.OperationResponseReceived -= HomeServerManager_OperationResponseReceived;
        }
        
        #endregion // GameState base


        #region MainMenuGUI

        /// <summary>
        /// Unity can call this several times per frame, once for each GUI event such as layout,
        /// repaint and input. No layout is cached: every pass rebuilds the whole screen from fields
        /// and profile data. A button's handler runs on the pass where GUI.Button returns true.
        /// </summary>
        public override void OnGUI()
        {
            // Running vertical offset reused by several list sections; each section resets it
            // before it stacks its rows.
            int yIncrement = 0;
            // Styles copy GUI.skin entries, which Unity allows only inside OnGUI, so they are
            // built here on the first pass rather than in the constructor.
            if (headerLabelStyle == null)
            {
                headerLabelStyle = new GUIStyle(GUI.skin.label);
                headerLabelStyle.font = LoadingOverlay.Font;
                headerLabelStyle.fontStyle = LoadingOverlay.Style;
                headerLabelStyle.fontSize = 20;
                headerLabelStyle.alignment = TextAnchor.MiddleCenter;
                headerLabelStyle.normal.textColor = Color.white;

                // Created with the GUIStyle copy constructor, so it keeps the header font, size
                // and centring and only its text colour changes.
                header2LabelStyle = new GUIStyle(headerLabelStyle);
                header2LabelStyle.normal.textColor = new Color(1f, 0.84f, 0.6f, 1f);

                regularLabelStyle = new GUIStyle(GUI.skin.label);
                regularLabelStyle.font = LoadingOverlay.Font;
                regularLabelStyle.fontStyle = LoadingOverlay.Style;
                regularLabelStyle.fontSize = 16;
                regularLabelStyle.alignment = TextAnchor.MiddleLeft;

                regular2LabelStyle = new GUIStyle(regularLabelStyle);
                regular2LabelStyle.normal.textColor = new Color(1f, 0.84f, 0.6f, 1f);

                serverBrowserEntryStyle = new GUIStyle(GUI.skin.label);
                serverBrowserEntryStyle.font = LoadingOverlay.Font;
                serverBrowserEntryStyle.fontStyle = LoadingOverlay.Style;
                serverBrowserEntryStyle.fontSize = 12;

                toggleStyle = new GUIStyle(GUI.skin.toggle);
                toggleStyle.font = LoadingOverlay.Font;
                toggleStyle.fontStyle = LoadingOverlay.Style;
                toggleStyle.fontSize = 16;
                toggleStyle.alignment = TextAnchor.MiddleLeft;

                bigButtonStyle = new GUIStyle(GUI.skin.button);
                bigButtonStyle.font = LoadingOverlay.Font;
                bigButtonStyle.fontStyle = LoadingOverlay.Style;
                bigButtonStyle.fontSize = 20;
                bigButtonStyle.alignment = TextAnchor.MiddleLeft;

                tabButtonStyle = new GUIStyle(GUI.skin.label);
                tabButtonStyle.font = LoadingOverlay.Font;
                tabButtonStyle.fontStyle = LoadingOverlay.Style;
                tabButtonStyle.fontSize = 20;
                tabButtonStyle.alignment = TextAnchor.MiddleLeft;

                tabSelectedButtonStyle = new GUIStyle(GUI.skin.label);
                tabSelectedButtonStyle.font = LoadingOverlay.Font;
                tabSelectedButtonStyle.fontStyle = LoadingOverlay.Style;
                tabSelectedButtonStyle.fontSize = 20;
                tabSelectedButtonStyle.alignment = TextAnchor.MiddleLeft;
                tabSelectedButtonStyle.normal.textColor = new Color(1f, 0.84f, 0.6f, 1f);

                littleButtonStyle = new GUIStyle(GUI.skin.button);
                littleButtonStyle.font = LoadingOverlay.Font;
                littleButtonStyle.fontStyle = LoadingOverlay.Style;
                littleButtonStyle.fontSize = 16;
                littleButtonStyle.alignment = TextAnchor.MiddleLeft;

                littleCenteredButtonStyle = new GUIStyle(GUI.skin.button);
                littleCenteredButtonStyle.font = LoadingOverlay.Font;
                littleCenteredButtonStyle.fontStyle = LoadingOverlay.Style;
                littleCenteredButtonStyle.fontSize = 16;
                littleCenteredButtonStyle.alignment = TextAnchor.MiddleCenter;

                // SetPixel only changes the CPU-side copy; Apply uploads it so DrawTexture shows
                // the colour.
                backgroundTexture = new Texture2D(1, 1);
                backgroundTexture.SetPixel(0, 0, new Color(0f, 0.5f, 0.5f, 1f));
                backgroundTexture.Apply();

            }

            // set up background
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture);

            // set up header area 
            var headerSize = new Vector2(Screen.width - 40, 90);
            // Rects inside a group are relative to the group's corner. For example, with
            // Screen.width 1280, headerSize.x is 1240, so the GXP value label at headerSize.x -
            // 230 sits at x 1010 within the group.
            GUI.BeginGroup(new Rect(20, 20, headerSize.x, headerSize.y));
            GUI.Box(new Rect(0, 0, headerSize.x, headerSize.y), string.Empty);

            // display account name 
            GUI.Label(new Rect(10f, 10f, 200f, 25f), "Account: ", regularLabelStyle);
            GUI.Label(new Rect(10f, 35f, 200f, 30f), CredentialsManager.Account.AccountName, header2LabelStyle);
            // errorStatus stays visible until something clears it; in this class it is only set,
            // by a failed Matchmake reply.
            if (!string.IsNullOrEmpty(errorStatus))
            {
                // GUI.color tints every control drawn after it, so it is set back to white right
                // after the error label; otherwise the rest of the header would also be drawn red.
                GUI.color = Color.red;
                GUI.Label(new Rect(10f, 60f, headerSize.x-310, 40), errorStatus, regularLabelStyle);
                GUI.color = Color.white;
            }
            // display currencies and rank 
            GUI.Label(new Rect(headerSize.x - 300f, 10f, 60f, 25f), "GXP: ", regularLabelStyle);
            // The currency and rank labels are placed relative to the header's right edge, so they
            // follow the window width while the account name stays on the left.
            GUI.Label(new Rect(headerSize.x - 230f, 10f, 200f, 25f), ProfileManager.Profile.Currency.GXP.ToString(), regular2LabelStyle);
            GUI.Label(new Rect(headerSize.x - 425f, 10f, 60f, 25f), "OXP: ", regularLabelStyle);
            GUI.Label(new Rect(headerSize.x - 375f, 10f, 200f, 25f), ProfileManager.Profile.Currency.OXP.ToString(), regular2LabelStyle);
            GUI.Label(new Rect(headerSize.x - 453f, 35f, 200f, 25f), "Ranking: ", regularLabelStyle);
            GUI.Label(new Rect(headerSize.x - 375f, 35f, 200f, 25f), ProfileManager.Profile.Rank.CurrentRank.ToString(), regular2LabelStyle);
            
            GUI.Label(new Rect(headerSize.x - 300f, 35f, 80f, 25f), "Coins: ", regularLabelStyle);
            GUI.Label(new Rect(headerSize.x - 230f, 35f, 200f, 25f), ProfileManager.Profile.Currency.Coins.ToString(), regular2LabelStyle);
            GUI.Label(new Rect(headerSize.x - 300, 60f, 60f, 25f), "Credits: ", regularLabelStyle);
            GUI.Label(new Rect(headerSize.x - 230f, 60f, 200f, 25f), ProfileManager.Profile.Currency.Credits.ToString(), regular2LabelStyle);
            
            // The four navigation buttons are 20 pixels high at y 5, 25, 45 and 65, which fits
            // inside the 90-pixel header. Each one either dispatches a state change or logs out.
            if (GUI.Button(new Rect(headerSize.x - 160f, 5f, 150f, 20), "New Main Menu", littleButtonStyle))
            {
                GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateMainMenuData());
            }

            if (GUI.Button(new Rect(headerSize.x - 160f, 25f, 150f, 20), "Gun Range", littleButtonStyle))
            {
                GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateGunRangeData(null));
            }
            if (GUI.Button(new Rect(headerSize.x - 160f, 45f, 150f, 20), "Tutorial", littleButtonStyle))
            {
                GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateTutorialData());
            }

            if (GUI.Button(new Rect(headerSize.x - 160f, 65f, 150f, 20), "Logout", littleButtonStyle))
            {
                // global:: makes the call bind to the HomeServerManager type's static Logout, not
                // to the injected property that has the same name in this class.
                global::HomeServerManager.Logout();
            }
           
            // Every BeginGroup must be closed by a matching EndGroup, or later rects would be
            // placed relative to this group.
            GUI.EndGroup();

            // left column
            var leftColSize = new Vector2(300, Screen.height - headerSize.y - 60);
            // The column fills the height under the header with a margin. For example, with
            // Screen.height 720 it is 720 - 90 - 60 = 570 pixels high and starts at y 130.
            GUI.BeginGroup(new Rect(20, 40 + headerSize.y, leftColSize.x, leftColSize.y));
            GUI.Box(new Rect(0, 0, leftColSize.x, leftColSize.y), string.Empty);

            // quick-play button
            if (matchmaking)
            {
                // While a request is outstanding, the button is still drawn but its return value
                // is ignored, so clicking it again sends nothing.
                GUI.Button(new Rect(10f, 10f, leftColSize.x - 20, 30f), "Matchmaking...", bigButtonStyle);
            }
            else if (GUI.Button(new Rect(10f, 10f, leftColSize.x - 20, 30f), "Quick Play", bigButtonStyle))
            {
                // Sends one Matchmake request. The matchmaking flag set inside DoMatchmake changes
                // this button to "Matchmaking..." from the next pass on.
                DoMatchmake();
            }

            yIncrement = 0;
            // quick-play maps
            if (GUI.Toggle(new Rect(10f, 50, 140f, 20), selectedMap == null, "ANY", toggleStyle)) selectedMap = null;
            // The toggles act as radio buttons. A toggle returns true while it is drawn checked or
            // when an unchecked one is clicked, so clicking a map selects it. Clicking the already
            // selected map returns false and is ignored, so exactly one of ANY or a map always
            // stays selected.
            foreach (var map in GlobalGameData.Data.MapsByID.Values.Where(n => n.AvailableForMatchmaking == true))
            {   
                yIncrement += 25;
                if (GUI.Toggle(new Rect(10f, 50 + yIncrement, 140f, 20), selectedMap == map, map.DisplayName, toggleStyle))
                {
                    selectedMap = map;
                }
            }


            // The spectate toggle goes 75 pixels below the last map. With three maps, the last map
            // toggle is at y 125 and spectate is at y 200.
            yIncrement += 75;
            spectate = GUI.Toggle(new Rect(10f, 50 + yIncrement, 140f, 20), spectate, "Spectate?", toggleStyle);


            // quick-play game types
            yIncrement =0;

            // Same radio pattern as the maps, built over every GameTypes value, with null standing
            // for ANY.
            if (GUI.Toggle(new Rect(160f, 50f, 130f, 20), selectedGameType == null, "ANY", toggleStyle)) selectedGameType = null;
            foreach (GameTypes enumValue in Enum.GetValues(typeof(GameTypes)))
            {
                yIncrement += 25;
                // Uses the configured GameTypeName when a definition exists and falls back to the
                // enum member's name otherwise, so every enum value gets a label.
                var gameType = GlobalGameData.Data.GameTypeDefinitions.ContainsKey(enumValue) ? GlobalGameData.Data.GameTypeDefinitions[enumValue].GameTypeName : enumValue.ToString();
                if (GUI.Toggle(new Rect(160f, 50f + yIncrement, 130f, 20), selectedGameType == enumValue, gameType, toggleStyle))
                {
                    selectedGameType = enumValue;
                }
            }

            // end left column
            GUI.EndGroup();
            

            // right column + tabs
            var rightColSize = new Vector2(760, 25f);
            // The group is only 25 pixels high and clips what it contains, so only the strip of
            // tab buttons shows from the 200-pixel box.
            GUI.BeginGroup(new Rect(385f, 35 + headerSize.y, rightColSize.x, rightColSize.y));
            GUI.Box(new Rect(0, 0, rightColSize.x, 200), string.Empty);
            if (GUI.Button(new Rect(1f, 1f, 110f, 25f), "Weapons", CurrentTab == TabSelect.Weapons ? tabSelectedButtonStyle : tabButtonStyle))
            {
                CurrentTab = TabSelect.Weapons;
            }
            if (GUI.Button(new Rect(100f, 1f, 80f, 25f), "Pwns", CurrentTab == TabSelect.Pwns ? tabSelectedButtonStyle : tabButtonStyle))
            {
                CurrentTab = TabSelect.Pwns;
            }
            if (GUI.Button(new Rect(170f, 1f, 75f, 25f), "Avatar", CurrentTab == TabSelect.Avatars ? tabSelectedButtonStyle : tabButtonStyle))
            {
                CurrentTab = TabSelect.Avatars;
            }
            if (GUI.Button(new Rect(250f, 1f, 75f, 25f), "Skills", CurrentTab == TabSelect.Skills ? tabSelectedButtonStyle : tabButtonStyle))
            {
                CurrentTab = TabSelect.Skills;
            }
            if (GUI.Button(new Rect(320f, 1f, 115f, 25f), "Settings", CurrentTab == TabSelect.Settings ? tabSelectedButtonStyle : tabButtonStyle))
            {
                CurrentTab = TabSelect.Settings;
            }
            if (GUI.Button(new Rect(420f, 1f, 150f, 25f), "Custom Game", CurrentTab == TabSelect.CustomGame ? tabSelectedButtonStyle : tabButtonStyle))
            {
                CurrentTab = TabSelect.CustomGame;
            }
            if (GUI.Button(new Rect(570f, 1f, 250f, 25f), "Server Browser", CurrentTab == TabSelect.ServerBrowser ? tabSelectedButtonStyle : tabButtonStyle))
            {
                // Sessions are fetched only when the player switches into the tab; clicking the
                // tab again while it is open does not re-request, and the Refresh button covers
                // that case.
                if (CurrentTab != TabSelect.ServerBrowser)
                {
                    GetSessions();
                }
                CurrentTab = TabSelect.ServerBrowser;
            }

            GUI.EndGroup();
            // Each tab panel is an 800-wide group at (380, 150), below the tab strip, with height
            // Screen.height - 170. Only the panel for CurrentTab is drawn on a given pass.
            switch (CurrentTab)
            {
                case TabSelect.ServerBrowser:
                    // For now the server browser will live on the right side.  It may be better
                    // put on the left with the quick play options, or it may be a tab like the player
                    // loadout and customization options
                    var serverBrowserSize = new Vector2(800, Screen.height - headerSize.y - 80);
                    // The server browser shows the last sessionList received, with one 25-pixel
                    // row per session and a count of friends in each session.
                    GUI.BeginGroup(new Rect(380, 60 + headerSize.y, serverBrowserSize.x, serverBrowserSize.y));
                    GUI.Box(new Rect(0, 0, serverBrowserSize.x, serverBrowserSize.y), string.Empty);

                    GUI.Label(new Rect(15f, 5f, 50f, 25f), "Name", regularLabelStyle);
                    GUI.Label(new Rect(222f, 5f, 50f, 25f), "Type", regularLabelStyle);
                    GUI.Label(new Rect(372f, 5f, 50f, 25f), "Map", regularLabelStyle);
                    GUI.Label(new Rect(502f, 5f, 100f, 25f), "Password?", regularLabelStyle);
                    GUI.Label(new Rect(622f, 5f, 100f, 25f), "Friends", regularLabelStyle);

                    //build dictionary of friends in each game
                    var sessionList_Friends = new Dictionary<Guid, int>();
                    // Counts in-game friends per GameSessionId. For example, two friends in
                    // session A and one in session B give {A: 2, B: 1}; sessions with no friends
                    // are absent and show 0 below.
                    foreach (var currentFriend in ProfileManager.FriendsList.Friends)
                    {
                        if (currentFriend.Value.InGame)
                        {
                            if (!sessionList_Friends.ContainsKey(currentFriend.Value.GameSessionId))
                            {
                                sessionList_Friends[currentFriend.Value.GameSessionId] = 1;
                            }
                            else
                            {
                                sessionList_Friends[currentFriend.Value.GameSessionId]++;
                            }
                        }
                    }
                    // The box is drawn separately behind the scroll view, because the scroll view
                    // itself draws no background.
                    GUI.Box(new Rect(10, 30f, 750f, Screen.height - headerSize.y - 200f), string.Empty);

                    // The content height is 25 pixels per session, so 10 sessions give 250 pixels,
                    // and the view scrolls only when that is taller than the visible area.
                    serverScroll = GUI.BeginScrollView(new Rect(10f, 30f, 750, Screen.height - headerSize.y - 200f), serverScroll, new Rect(0, 0, 720, sessionList.Count * 25));

                    var ytemp = 0;
                    foreach (var session in sessionList)
                    {
                        // The session id string is parsed into a Guid once per row and used both
                        // as the friends lookup key and as the join target.
                        var idToCheck = new Guid(session.SessionId);
                        var foundValue = 0;
                        if (sessionList_Friends.ContainsKey(idToCheck))
                        {
                            foundValue = sessionList_Friends[idToCheck];
                        }

                        GUI.Label(new Rect(10f, ytemp, 200, 25), session.SessionName, serverBrowserEntryStyle);
                        // Both lookups use the dictionary indexer, so every listed session's
                        // VariationId and Map must exist in GlobalGameData.
                        GUI.Label(new Rect(210f, ytemp, 150, 25), GlobalGameData.Data.GameVariationsByID[session.VariationId].DisplayName, serverBrowserEntryStyle);
                        GUI.Label(new Rect(360f, ytemp, 150, 25), GlobalGameData.Data.MapsByID[session.Map].DisplayName, serverBrowserEntryStyle);
                        GUI.Label(new Rect(490f, ytemp, 50, 25), session.PasswordProtected ? "Yes" : "No", serverBrowserEntryStyle);
                        GUI.Label(new Rect(610f, ytemp, 50, 25), foundValue.ToString(), serverBrowserEntryStyle);
                        if (GUI.Button(new Rect(690f, ytemp + 2, 50f, 20f), "Join", littleButtonStyle))
                        {
                            // An open session is joined at once. A protected one only records its
                            // target and opens the password window, and the join happens from
                            // RequestPassword.
                            if (!session.PasswordProtected)
                            {
                                GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateGameSessionData(session.ServerIp, idToCheck));
                            }
                            else
                            {
                                serverBrowserServerIp = session.ServerIp;
                                serverBrowserSessionId = new Guid(session.SessionId);
                                // Centres the 200x100 window. For example, on a 1280x720 screen
                                // its corner is at (540, 310).
                                passwordWindowRect = new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 100);
                                requestPassword = true;
                            }
                        }
                        ytemp += 25;
                    }

                    GUI.EndScrollView();
                    // Placed 50 pixels below the top of where the scroll area ends, so it moves
                    // with screen height.
                    if (GUI.Button(new Rect(10f, Screen.height - headerSize.y - 200 + 50, 100f, 25f), "Refresh", bigButtonStyle))
                    {
                        GetSessions();
                    }
                    // The window call is inside this tab's case, so the password prompt is drawn
                    // only while the server browser tab is open.
                    if (requestPassword)
                    {
                        passwordWindowRect = GUI.Window(0, passwordWindowRect, RequestPassword, "Password");
                    }


                    GUI.EndGroup();
                    break;
                case TabSelect.CustomGame:
                    var customGameSize = new Vector2(800, Screen.height - headerSize.y - 80);
                    GUI.BeginGroup(new Rect(380, 60 + headerSize.y, customGameSize.x, customGameSize.y));
                    GUI.Box(new Rect(0, 0, customGameSize.x, customGameSize.y), string.Empty);

                    // custom game map selection
                    yIncrement = 5;
                    GUI.Label(new Rect(10f, yIncrement, 200f, 25f), "Map", headerLabelStyle);
                    yIncrement += 25;
                    // Recomputes RandomMap from the checked maps on every pass: any checked map
                    // clears it, and none checked sets it.
                    var anyMapSelected = false;
                    foreach (var map in selectedMaps.Values)
                    {   
                        if (map)
                        {
                            RandomMap = false;
                            anyMapSelected = true;
                            break;
                        }
                    }
                    if (!anyMapSelected)
                    {
                        RandomMap = true;
                    }
                    // The return value is discarded, so clicking "Random" changes nothing; it only
                    // reflects whether any map is checked.
                    GUI.Toggle(new Rect(10f, yIncrement, 140f, 20), RandomMap, "Random", toggleStyle);
                    foreach (var map in GlobalGameData.Data.MapsByID.Values.Where(n => n.AvailableForMatchmaking == true))
                    {   
                        yIncrement += 25;
                        // Each map toggle writes its own flag straight back into selectedMaps, so
                        // several maps can be checked at once. This relies on the entries seeded
                        // in OnEnterGameState.
                        selectedMaps[map] = GUI.Toggle(new Rect(10f, yIncrement, 140f, 20), selectedMaps[map], map.DisplayName, toggleStyle);
                    }

                    
                    // The create button sits 50 pixels below the last map toggle; while
                    // creatingCustomGame is set, a "Creating..." button takes its place and its
                    // clicks do nothing.
                    if (!creatingCustomGame)
                    {
                        if (GUI.Button(new Rect(10f, yIncrement + 50, 180f, 30f), "Create Game", bigButtonStyle))
                        {
                            CreateCustomGame();
                        }
                    }
                    else
                    {
                        GUI.Button(new Rect(10f, yIncrement + 50, 180f, 30f), "Creating...", bigButtonStyle);                        
                    }

                    // custom game type
                    yIncrement = 5;
                    GUI.Label(new Rect(200f, yIncrement, 200f, 25f), "Game Type", headerLabelStyle);
                    yIncrement += 25;
                    // Radio pattern again: the null state is labelled "Random" here and makes
                    // CreateCustomGame pick a random variation.
                    if (GUI.Toggle(new Rect(200f, yIncrement, 130f, 20), customGameTypeSelection == null, "Random", toggleStyle)) customGameTypeSelection = null;
                    foreach (GameTypes enumValue in Enum.GetValues(typeof(GameTypes)))
                    {
                        yIncrement += 25;
                        var gameType = GlobalGameData.Data.GameTypeDefinitions.ContainsKey(enumValue) ? GlobalGameData.Data.GameTypeDefinitions[enumValue].GameTypeName : enumValue.ToString();
                        if (GUI.Toggle(new Rect(200f, yIncrement, 180f, 20), customGameTypeSelection == enumValue, gameType, toggleStyle))
                        {
                            customGameTypeSelection = enumValue;
                        }
                    }


                    // game options panel
                    yIncrement = 5;
                    // Each option is edited as raw text; CreateCustomGame parses it when the game
                    // is created, and nothing is checked while typing.
                    GUI.Label(new Rect(390, yIncrement, 130, 20), "Max Players", regularLabelStyle);
                    MaxPlayers = GUI.TextField(new Rect(555, yIncrement, 60, 20), MaxPlayers);
                    yIncrement += 25;
                    GUI.Label(new Rect(390, yIncrement, 130, 20), "Min Players", regularLabelStyle);
                    MinPlayers = GUI.TextField(new Rect(555, yIncrement, 60, 20), MinPlayers);
                    yIncrement += 25;
                    GUI.Label(new Rect(390, yIncrement, 170, 20), "Seconds Per Round", regularLabelStyle);
                    SecondsPerRound = GUI.TextField(new Rect(555, yIncrement, 60, 20), SecondsPerRound);
                    yIncrement += 25;
                    GUI.Label(new Rect(390, yIncrement, 130, 20), "Max OCR", regularLabelStyle);
                    MaxOCR = GUI.TextField(new Rect(555, yIncrement, 60, 20), MaxOCR);
                    yIncrement += 25;
                    GUI.Label(new Rect(390, yIncrement, 130, 20), "Max Level", regularLabelStyle);
                    MaxLevel = GUI.TextField(new Rect(555, yIncrement, 60, 20), MaxLevel);
                    yIncrement += 25;
                    GUI.Label(new Rect(390, yIncrement, 130, 20), "Min Level", regularLabelStyle);
                    MinLevel = GUI.TextField(new Rect(555, yIncrement, 60, 20), MinLevel);
                    yIncrement += 25;
                    AllowPowerupSpawns = GUI.Toggle(new Rect(390, yIncrement, 200, 20), AllowPowerupSpawns, "Spawn Powerups?", toggleStyle);
                    yIncrement += 25;
                    AllowWeaponSpawns = GUI.Toggle(new Rect(390, yIncrement, 200, 20), AllowWeaponSpawns, "Spawn Weapons?", toggleStyle);
                    yIncrement += 25;
                    AllowSpectators = GUI.Toggle(new Rect(390, yIncrement, 200, 20), AllowSpectators, "Allow Spectators?", toggleStyle);
                    // The extra 10 pixels separate the spawn and spectator toggles from the
                    // password group.
                    yIncrement += 35;
                    PasswordProtected = GUI.Toggle(new Rect(390, yIncrement, 200, 20), PasswordProtected, "Password?", toggleStyle);
                    yIncrement += 25;
                    GUI.Label(new Rect(390, yIncrement, 130, 20), "Password", regularLabelStyle);
                    Password = GUI.TextField(new Rect(475, yIncrement, 150, 20), Password);
                    yIncrement += 25;
                    GUI.Label(new Rect(390, yIncrement, 130, 20), "Name", regularLabelStyle);
                    CustomGameName = GUI.TextField(new Rect(475, yIncrement, 150, 20), CustomGameName);

                    GUI.EndGroup();
                    break;
                case TabSelect.Weapons:
                    var weaponsSize = new Vector2(800, Screen.height - headerSize.y - 80);
                    GUI.BeginGroup(new Rect(380, 60 + headerSize.y, weaponsSize.x, weaponsSize.y));
                    GUI.Box(new Rect(0, 0, weaponsSize.x, weaponsSize.y), string.Empty);

                    GUI.Label(new Rect(10f, 10f, 200f, 25f), "Weapon Loadout ", headerLabelStyle);
                    GUI.Label(new Rect(250f, 10f, 200f, 25f), "Inventory ", headerLabelStyle);

                    // loadout
                    GUI.Label(new Rect(10f, 50f, 200f, 25f), "Primary", regularLabelStyle);
                    // Shows the equipped primary as "Tier-ID", so the loadout ID must be a key in
                    // Profile.Weapons.ByID. Clicking it switches the inventory list to the primary
                    // slot and opens that weapon's mods.
                    if (GUI.Button(new Rect(10f, 70f, 200f, 25f), ProfileManager.Profile.Weapons.ByID[ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID].Definition.Tier + "-" + ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID, littleButtonStyle))
                    {
                        WeaponSlot = WeaponSlots.Primary;
                        // The scroll position is reset because the inventory list is rebuilt for
                        // another slot, and an old offset could point past the end of the new
                        // list.
                        scrollPosition = new Vector2(0, 0);
                        WeaponIdFromClick = ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID;
                    }
                    GUI.Label(new Rect(10f, 110f, 200f, 25f), "Secondary", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 130, 200f, 25f), ProfileManager.Profile.Weapons.ByID[ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID].Definition.Tier + "-" + ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID, littleButtonStyle))
                    {
                        WeaponSlot = WeaponSlots.Secondary;
                        scrollPosition = new Vector2(0, 0);
                        WeaponIdFromClick = ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID;
                    }
                    GUI.Label(new Rect(10f, 170f, 200f, 25f), "Melee ", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 190, 200, 25), ProfileManager.Profile.Weapons.ByID[ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID].Definition.Tier + "-" + ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID, littleButtonStyle))
                    {
                        WeaponSlot = WeaponSlots.Melee;
                        scrollPosition = new Vector2(0, 0);
                        WeaponIdFromClick = ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID;
                    }
                    GUI.Label(new Rect(10f, 230f, 200f, 25f), "Grenade", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 250, 200, 25), ProfileManager.Profile.Weapons.ByID[ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID].Definition.Tier + "-" + ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID, littleButtonStyle))
                    {
                        WeaponSlot = WeaponSlots.Grenade;
                        scrollPosition = new Vector2(0, 0);
                        WeaponIdFromClick = ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID;
                    }

                    // full weapon list
                    int yLength = 15;
                    // The first pass only measures: it sets the content height to 15 plus 20 per
                    // owned weapon in the current slot. For example, 4 owned primaries give 95
                    // pixels.
                    foreach (var w in ProfileManager.Profile.Weapons.ByID)
                    {
                        // if you don't own this weapon, don't process it
                        if (!w.Value.Owned)
                            continue;

                        if (WeaponSlot == w.Value.Definition.Slot)
                        {
                            yLength += 20;
                        }
                    }
                    // The second loop below repeats the same owned-and-slot filter so that the
                    // drawn rows match the height measured above.
                    scrollPosition = GUI.BeginScrollView(new Rect(300f, 60, 300, weaponsSize.y - 80), scrollPosition, new Rect(0, 0, 200, yLength));

                    int weaponRowY = 0;
                    foreach (var w in ProfileManager.Profile.Weapons.ByID)
                    {
                        // if you don't own this weapon, don't process it
                        if (!w.Value.Owned)
                            continue;

                        if (WeaponSlot == w.Value.Definition.Slot)
                        {
                            // Clicking an inventory weapon equips it through ProfileManager and
                            // also selects it for the mod panel.
                            if (GUI.Button(new Rect(1f, 10 + weaponRowY, 300f, 25f), w.Value.Definition.Tier + "-" + w.Key, littleButtonStyle))
                            {
                                ProfileManager.EquipWeapon(w.Key);
                                WeaponIdFromClick = w.Key;
                            }
                            weaponRowY += 20;
                        }
                    }

                    GUI.EndScrollView();

                    // weapon mods
                    if (WeaponIdFromClick != null)
                    {
                        // The mod panel looks up the clicked weapon both in global definitions and
                        // in the profile; the profile lookup uses the indexer, so the ID must be
                        // in Profile.Weapons.ByID.
                        var weaponDefinition = GlobalGameData.Data.GetWeaponByID(WeaponIdFromClick);
                        var profileWeapon = ProfileManager.Profile.Weapons.ByID[WeaponIdFromClick];
                        var availableMods = profileWeapon.GetAvailableMods();
                        // The scroll height is based on every mod the definition lists, while the
                        // buttons show only the available mods. For example, 3 defined mods give
                        // 15 + 60 = 75 pixels.
                        var mods = 15 + (weaponDefinition.Mods.Count * 20);
                        GUI.Label(new Rect(10f, 280f, 300f, 25f), "WeaponMods for: " + WeaponIdFromClick, regularLabelStyle);
                        modScrollPosition = GUI.BeginScrollView(new Rect(10f, 300f, 280, weaponsSize.y - 310), modScrollPosition, new Rect(0, 0, 260, mods));
                        int modRowY = 0;
                        if (availableMods.Count > 0)
                        {
                            foreach (KeyValuePair<string, WeaponModDefinition> mod in availableMods)
                            {
                                if (GUI.Button(new Rect(10f, 10 + modRowY, 350f, 20f), mod.Key, littleButtonStyle))
                                {
                                    // Attaches the mod to the weapon whose mods are shown, not
                                    // necessarily to the equipped one.
                                    ProfileManager.AttachWeaponMod(WeaponIdFromClick, mod.Key);
                                }
                                modRowY += 20;
                            }
                        }
                        GUI.EndScrollView();
                    }



                    GUI.EndGroup();
                    break;

                case TabSelect.Pwns:
                    var pwnsSize = new Vector2(800, Screen.height - headerSize.y - 80);
                    GUI.BeginGroup(new Rect(380, 60 + headerSize.y, pwnsSize.x, pwnsSize.y));
                    GUI.Box(new Rect(0, 0, pwnsSize.x, pwnsSize.y), string.Empty);

                    GUI.Label(new Rect(10f, 10f, 200f, 25f), "Pwn Loadout ", headerLabelStyle);
                    GUI.Label(new Rect(250f, 10f, 200f, 25f), "Pwn Inventory ", headerLabelStyle);

                    // loadout
                    GUI.Label(new Rect(10f, 50f, 200f, 25f), "Pwn Slot 1", regularLabelStyle);
                    // The four slot buttons read Slots[0] to Slots[3], so the loadout must hold at
                    // least four entries. Clicking one only chooses the target index and does not
                    // equip anything.
                    if (GUI.Button(new Rect(10f, 70f, 200f, 25f), ProfileManager.Profile.PWNs.Loadout.Slots[0], littleButtonStyle))
                    {
                        PwnClickIndex = 0;
                    }
                    GUI.Label(new Rect(10f, 110f, 200f, 25f), "Pwn Slot 2", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 130, 200f, 25f), ProfileManager.Profile.PWNs.Loadout.Slots[1], littleButtonStyle))
                    {
                        PwnClickIndex = 1;
                    }
                    GUI.Label(new Rect(10f, 170f, 200f, 25f), "Pwn Slot 3", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 190, 200, 25), ProfileManager.Profile.PWNs.Loadout.Slots[2], littleButtonStyle))
                    {
                        PwnClickIndex = 2;
                    }
                    GUI.Label(new Rect(10f, 230f, 200f, 25f), "Pwn Slot 4", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 250, 200, 25), ProfileManager.Profile.PWNs.Loadout.Slots[3], littleButtonStyle))
                    {
                        PwnClickIndex =3;
                    }

                    // full pwn list
                    pwnScrollPosition = GUI.BeginScrollView(new Rect(300f, 60, 300, pwnsSize.y - 80), pwnScrollPosition, new Rect(0, 0, 200, ProfileManager.Profile.PWNs.ByID.Count * 20 + 15));
                    
                    int pwnRowY = 0;
                    // Lists every entry of PWNs.ByID with no ownership filter, unlike the weapon
                    // list. The content height above is 20 per entry plus 15.
                    foreach (var w in ProfileManager.Profile.PWNs.ByID)
                    {
                        if (GUI.Button(new Rect(1f, 10 + pwnRowY, 300f, 25f), w.Key, littleButtonStyle))
                        {
                            // Equips the clicked PWN into the slot last chosen above, which is
                            // slot 0 if none was chosen.
                            ProfileManager.EquipPWN(w.Key, PwnClickIndex);
                        }
                        pwnRowY += 20;
                    }

                    GUI.EndScrollView();
                    GUI.EndGroup();
                    break;

                case TabSelect.Avatars:
                    var avatarsSize = new Vector2(800, Screen.height - headerSize.y - 80);
                    GUI.BeginGroup(new Rect(380, 60 + headerSize.y, avatarsSize.x, avatarsSize.y));
                    GUI.Box(new Rect(0, 0, avatarsSize.x, avatarsSize.y), string.Empty);

                    GUI.Label(new Rect(10f, 10f, 200f, 25f), "Avatar Loadout ", headerLabelStyle);
                    GUI.Label(new Rect(330f, 10f, 200f, 25f), "Avatar Inventory ", headerLabelStyle);

                    GUI.Label(new Rect(533f, 11f, 200f, 25f), " Level - Defensive Value ", regularLabelStyle);


                    // loadout
                    GUI.Label(new Rect(10f, 50f, 350, 25f), "Head", regularLabelStyle);
                    // Each button label fetches the slot's part four times and shows tier, id,
                    // level and defence value. Clicking it switches the inventory list to that
                    // body slot.
                    if (GUI.Button(new Rect(10f, 70f, 350, 25f), ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Head).Definition.Tier + "- " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Head).Id + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Head).Level + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Head).DefenseValue, littleButtonStyle))
                    {
                        BodySlot = BodyPartSlots.Head;
                    }
                    GUI.Label(new Rect(10f, 110f, 350, 25f), "Chest", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 130, 350, 25), ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Chest).Definition.Tier + "- " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Chest).Id + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Chest).Level + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Chest).DefenseValue, littleButtonStyle))
                    {
                        BodySlot = BodyPartSlots.Chest;
                    }
                    GUI.Label(new Rect(10f, 170f, 350, 25f), "Arms ", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 190, 350, 25), ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Arms).Definition.Tier + "- " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Arms).Id + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Arms).Level + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Arms).DefenseValue, littleButtonStyle))
                    {
                        BodySlot = BodyPartSlots.Arms;
                    }
                    GUI.Label(new Rect(10f, 230f, 350, 25f), "Hands", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 250, 350, 25), ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Hands).Definition.Tier + "- " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Hands).Id + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Hands).Level + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Hands).DefenseValue, littleButtonStyle))
                    {
                        BodySlot = BodyPartSlots.Hands;
                    }
                    GUI.Label(new Rect(10f, 290f, 350, 25f), "Legs", regularLabelStyle);
                    if (GUI.Button(new Rect(10, 310, 350, 25), ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Legs).Definition.Tier + "- " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Legs).Id + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Legs).Level + " - " + ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Legs).DefenseValue, littleButtonStyle))
                    {
                        BodySlot = BodyPartSlots.Legs;
                    }
                    // Picks one random owned part per body slot and equips each through
                    // ProfileManager.
                    if (GUI.Button(new Rect(1f, avatarsSize.y - 80, 300f, 25f), "Randomize Avatar", littleCenteredButtonStyle))
                    {
                        // Keys of PartsByIndex are bucketed by the part's body slot, so each list
                        // holds only candidates for one slot.
                        var armsKeys = new List<int>();
                        var chestKeys = new List<int>();
                        var handKeys = new List<int>();
                        var headKeys = new List<int>();
                        var legKeys = new List<int>();

                        foreach (var part in ProfileManager.Profile.Avatar.PartsByIndex)
                        {
                            switch (part.Value.Definition.BodySlot)
                            {
                                case BodyPartSlots.Arms:
                                    armsKeys.Add(part.Key);
                                    break;
                                case BodyPartSlots.Chest:
                                    chestKeys.Add(part.Key);
                                    break;
                                case BodyPartSlots.Hands:
                                    handKeys.Add(part.Key);
                                    break;
                                case BodyPartSlots.Head:
                                    headKeys.Add(part.Key);
                                    break;
                                case BodyPartSlots.Legs:
                                    legKeys.Add(part.Key);
                                    break;
                            }
                        }

                        // Next(0, n) returns 0 to n - 1, so each draw is a valid index. For
                        // example, 3 arms parts give 0, 1 or 2. Each of the five lists needs at
                        // least one part.
                        System.Random rando = new System.Random();
                        ProfileManager.EquipAvatarPart(armsKeys[rando.Next(0, armsKeys.Count)]);
                        ProfileManager.EquipAvatarPart(chestKeys[rando.Next(0, chestKeys.Count)]);
                        ProfileManager.EquipAvatarPart(handKeys[rando.Next(0, handKeys.Count)]);
                        ProfileManager.EquipAvatarPart(headKeys[rando.Next(0, headKeys.Count)]);
                        ProfileManager.EquipAvatarPart(legKeys[rando.Next(0, legKeys.Count)]);
                    }
                    if (GUI.Button(new Rect(1f, avatarsSize.y - 40, 300f, 25f), "Optimize Avatar", littleCenteredButtonStyle))
                    {
                        // Maps each part key to its DefenseValue, per slot, so the highest-valued
                        // part of each slot can be picked below.
                        var armsKeys = new Dictionary<int, float>();
                        var chestKeys = new Dictionary<int, float>();
                        var handKeys = new Dictionary<int, float>();
                        var headKeys = new Dictionary<int, float>();
                        var legKeys = new Dictionary<int, float>();

                        foreach (var part in ProfileManager.Profile.Avatar.PartsByIndex)
                        {
                            switch (part.Value.Definition.BodySlot)
                            {
                                case BodyPartSlots.Arms:
                                    armsKeys.Add(part.Key, part.Value.DefenseValue);
                                    break;
                                case BodyPartSlots.Chest:
                                    chestKeys.Add(part.Key, part.Value.DefenseValue);
                                    break;
                                case BodyPartSlots.Hands:
                                    handKeys.Add(part.Key, part.Value.DefenseValue);
                                    break;
                                case BodyPartSlots.Head:
                                    headKeys.Add(part.Key, part.Value.DefenseValue);
                                    break;
                                case BodyPartSlots.Legs:
                                    legKeys.Add(part.Key, part.Value.DefenseValue);
                                    break;
                            }
                        }

                        // Aggregate keeps the higher value, and on a tie the later part wins,
                        // since l.Value > r.Value is false for equal values. For example, values
                        // 5, 8a, 8b reduce to 8a and then to 8b. Each slot needs at least one
                        // part.
                        ProfileManager.EquipAvatarPart(armsKeys.Aggregate((l, r) => l.Value > r.Value ? l : r).Key);
                        ProfileManager.EquipAvatarPart(chestKeys.Aggregate((l, r) => l.Value > r.Value ? l : r).Key);
                        ProfileManager.EquipAvatarPart(handKeys.Aggregate((l, r) => l.Value > r.Value ? l : r).Key);
                        ProfileManager.EquipAvatarPart(headKeys.Aggregate((l, r) => l.Value > r.Value ? l : r).Key);
                        ProfileManager.EquipAvatarPart(legKeys.Aggregate((l, r) => l.Value > r.Value ? l : r).Key);
                    }

                    // full avatar part list
                    int avatarLength = 15;
                    // Same measure-then-draw pattern as the weapon list: 15 plus 20 pixels per
                    // part in the selected body slot.
                    foreach (var p in ProfileManager.Profile.Avatar.PartsByIndex)
                    {
                        if (BodySlot == p.Value.Definition.BodySlot)
                        {
                            avatarLength += 20;
                        }
                    }
                    avatarScrollPosition = GUI.BeginScrollView(new Rect(380f, 60, 380, avatarsSize.y - 80), avatarScrollPosition, new Rect(0, 0, 200, avatarLength));

                    int partRowY = 0;
                    foreach (var p in ProfileManager.Profile.Avatar.PartsByIndex)
                    {
                        if (BodySlot == p.Value.Definition.BodySlot)
                        {
                            if (GUI.Button(new Rect(1f, 10 + partRowY, 380f, 25f), p.Value.Definition.Tier + "-" + p.Value.Id + " - " + p.Value.Level + " - " + p.Value.DefenseValue, littleButtonStyle))
                            {
                                // Equipping updates the profile, and the loadout buttons above
                                // show it on the next pass because they re-read the slots each
                                // time.
                                ProfileManager.EquipAvatarPart(p.Key);
                            }
                            partRowY += 20;
                        }
                    }

                    GUI.EndScrollView();
                    GUI.EndGroup();
                    break;
                case TabSelect.Skills:
                    var skillsSize = new Vector2(800, Screen.height - headerSize.y - 80);
                    GUI.BeginGroup(new Rect(380, 60 + headerSize.y, skillsSize.x, skillsSize.y));
                    GUI.Box(new Rect(0, 0, skillsSize.x, skillsSize.y), string.Empty);
                    // Resources.Load runs on every pass while this tab is open; when the asset is
                    // absent, the else branch logs an error on each pass.
                    Texture tex = (Texture)Resources.Load("Textures/rage");
                    if (tex != null)
                    {
                        GUI.DrawTexture(new Rect(210f, 40f, 200f, 200f), tex);
                    }
                    else
                    {
                        Debug.LogError("no texture found for trollface");
                    }
                    GUI.Label(new Rect(200f, 250f, 400f, 50f), "YOU NO CLICKY CLICKY!!!", regularLabelStyle);
                    GUI.EndGroup();
                    break;
                case TabSelect.Settings:
                    var settingsSize = new Vector2(800, Screen.height - headerSize.y - 80);
                    GUI.BeginGroup(new Rect(380, 60 + headerSize.y, settingsSize.x, settingsSize.y));
                    GUI.Box(new Rect(0, 0, settingsSize.x, settingsSize.y), string.Empty);

                    // The old value is captured before the toggle so a change can be detected.
                    var invertMouse = ProfileManager.Profile.Settings.InvertMouse;
                    ProfileManager.Profile.Settings.InvertMouse = GUI.Toggle(new Rect(10, 10, 200, 25), invertMouse, "Invert Mouse", toggleStyle);

                    // SaveSettings runs only on the pass where the toggle actually flipped, not on
                    // every redraw.
                    if (invertMouse != ProfileManager.Profile.Settings.InvertMouse)
                    {
                        ProfileManager.SaveSettings();
                    }
                    
                    GUI.Label(new Rect(10, 40f, 100f, 25f), "FOV:", regularLabelStyle);
                    // The slider writes the FOV straight into the profile settings and keeps it
                    // between the configured camera FOV minimum and maximum.
                    ProfileManager.Profile.Settings.FOV = GUI.HorizontalSlider(new Rect(60, 48, 150, 25), ProfileManager.Profile.Settings.FOV, GlobalGameData.Data.GameSettings.Player.MainCameraFOVMin, GlobalGameData.Data.GameSettings.Player.MainCameraFOVMax);
                    // The cast truncates for display, so an FOV of 74.8 shows as 74.
                    GUI.Label(new Rect(220, 40f, 100f, 25f), ((int)ProfileManager.Profile.Settings.FOV).ToString(), regularLabelStyle);

                    GUI.EndGroup();
                    break;
            }
        }
        #endregion //MainMenuGUI

        /// <summary>
        /// Window callback passed to GUI.Window; its rects are relative to the window. It edits the
        /// shared Password field and joins the session stored when Join was clicked in the list.
        /// </summary>
        private void RequestPassword(int windowId)
        {
            Password = GUI.TextField(new Rect(20f, 30f, 150f, 20), Password);

            if (GUI.Button(new Rect(75, 60, 50f, 25f), "Join", littleButtonStyle))
            {
                // Sends the salted MD5 hash made by PasswordUtilities.ToMd5SaltedHash instead of
                // the typed text.
                GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateGameSessionData(serverBrowserServerIp, serverBrowserSessionId, null, false, PasswordUtilities.ToMd5SaltedHash(Password)));
            }
        }

        /// <summary>
        /// Builds and sends one Matchmake request from the quick-play selections; the reply arrives
        /// in HomeServerManager_OperationResponseReceived.
        /// </summary>
        private void DoMatchmake()
        {
            // Set before sending so the Quick Play button is disabled; in this class only a failed
            // reply clears it, while success or a lobby reply leaves the state.
            matchmaking = true;

            var request = new MatchmakeRequest();


            // If any map is checked on the custom-game tab, the first checked entry replaces the
            // quick-play map, and this stays in selectedMap, so the quick-play toggles show it on
            // the next pass.
            foreach (var map in selectedMaps)
            {
                if (map.Value)
                {
                    selectedMap = map.Key;
                    break;
                }
            }

            // Each filter is enabled only when a concrete choice exists; a null choice leaves the
            // filter off and the matching field unset.
            if (selectedMap != null)
            {
                request.MapFilterEnabled = true;
                request.Map = selectedMap.Id;
            }
            if (selectedGameType != null)
            {
                request.GameTypeFilterEnabled = true;
                request.GameType = selectedGameType.Value;
            }
            request.IsSpectator = spectate;
            request.IsCustom = true;
            
            HomeServerManager.Client.SendOpRequest(OpCode.Matchmake, request, true);
        }

        /// <summary>
        /// Builds a CustomGameRequest from the custom-game tab's fields and sends it. On success,
        /// the reply handler moves into the created session.
        /// </summary>
        private void CreateCustomGame()
        {
            // Set before sending so the create button turns into "Creating..." and cannot send
            // twice.
            creatingCustomGame = true;
            
            var request = new CustomGameRequest();
            // Only checked maps are added, so with "Random" showing the list is sent empty.
            request.Maps = new List<string>();
            foreach (var map in selectedMaps)
            {
                if (map.Value)
                {
                    request.Maps.Add(map.Key.Id);
                }
            }

            if (customGameTypeSelection == null)
            {
                // With no type chosen, one variation is drawn at random from those that allow
                // matchmaking; at least one must exist.
                var availableVariations = GlobalGameData.Data.GameVariationsByID.Values.Where(g => g.AllowMatchmaking == true);

                // The int overload of Random.Range excludes its maximum. For example, 4 variations
                // give an index from 0 to 3.
                int rand = UnityEngine.Random.Range(0, availableVariations.Count());
                request.GameVariationId = availableVariations.ElementAt(rand).ID;
            }
            else
            {
                // A chosen type maps to its DefaultVariation through the dictionary indexer, so
                // the type needs an entry in GameTypeDefinitions.
                request.GameVariationId = GlobalGameData.Data.GameTypeDefinitions[customGameTypeSelection.Value].DefaultVariation;
            }

            // The creator's current rank and account id go with the request.
            request.InitialPlayerLevel = ProfileManager.Profile.Rank.CurrentRank;
            request.Creator = ProfileManager.Profile.AccountId;
            var convert = 16;
            // TryParse always writes its out value and sets it to 0 on failure, so the value
            // assigned before the call is never used; the else branch supplies the fallback. For
            // example, "abc" sends 16, "12" sends 12, and "-5" parses and is sent as -5.
            if (Int32.TryParse(MaxPlayers, out convert))
            {
                request.MaxPlayers = convert;
            }
            else request.MaxPlayers = 16;
            convert = 1;
            if (Int32.TryParse(MinPlayers, out convert))
            {
                request.MinPlayers = convert;
            }
            else request.MinPlayers = 1;
            var seconds =1;
            // Same parse-or-fallback pattern: unparsable text sends 600 seconds.
            if (Int32.TryParse(SecondsPerRound, out seconds))
            {
                request.SecondsPerRound = seconds;
            }
            else request.SecondsPerRound = 600;
            // Unparsable MaxOCR text falls back to 4000, not to the field's starting text of 2000.
            var ocr = 1;
            if (Int32.TryParse(MaxOCR, out ocr))
            {
                request.MaxOCR = ocr;
            }
            else request.MaxOCR = 4000;
            var MAXLEVEL = 100;
            // Level limits use the same pattern, with fallbacks of 100 and 0; nothing checks that
            // the minimum is below the maximum.
            if (Int32.TryParse(MaxLevel, out MAXLEVEL))
            {
                request.MaxLevel = MAXLEVEL;
            }
            else request.MaxLevel = 100;
            var MINLEVEL = 0;
            if (Int32.TryParse(MinLevel, out MINLEVEL))
            {
                request.MinLevel = MINLEVEL;
            }
            else request.MinLevel = 0;
            // An empty name becomes AccountName + "_" + variation display name. For example,
            // "Player1" with a variation shown as "Team Match" gives "Player1_Team Match".
            if (!string.IsNullOrEmpty(CustomGameName))
            {
                request.SessionName = CustomGameName;
            }
            else request.SessionName = ProfileManager.Profile.AccountName + "_" + GlobalGameData.Data.GameVariationsByID[request.GameVariationId].DisplayName;
            
            request.AllowPowerupSpawns = AllowPowerupSpawns;
            request.AllowWeaponSpawns = AllowWeaponSpawns;
            request.AllowSpectators = AllowSpectators;
            request.PasswordProtected = PasswordProtected;
            // The hashed password is set only when protection is on and text was entered;
            // otherwise request.Password is left as it is.
            if (request.PasswordProtected && !string.IsNullOrEmpty(Password)) request.Password = PasswordUtilities.ToMd5SaltedHash(Password);

            // The reply comes back as OpCode.CreateGameSession in
            // HomeServerManager_OperationResponseReceived.
            HomeServerManager.Client.SendOpRequest(OpCode.CreateGameSession, request, true);
        }

        private void GetSessions()
        {
            // Sends the request with no payload; the handler replaces sessionList when the reply
            // arrives.
            HomeServerManager.Client.SendOpRequest(OpCode.GetSessions, true);
        }

        /// <summary>
        /// Receives every home-server reply while this state is active and acts only on the three
        /// op codes this menu sends.
        /// </summary>
        private void HomeServerManager_OperationResponseReceived(OpCode opCode, ReturnCode returnCode, ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            switch (opCode)
            {
                case OpCode.CreateGameSession:
                {
                    if (returnCode == ReturnCode.OK)
                    {
                        var response = DataContract.FromParams<CustomGameResponse>(operationResponse.Parameters);
                        // Joins the new session with the server address and id from the reply, and
                        // passes the hash of the current Password text.
                        GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateGameSessionData(response.ServerIP, response.SessionId, null, false, PasswordUtilities.ToMd5SaltedHash(Password)));
                    }
                }
                    break;
                case OpCode.Matchmake:
                    // There are three outcomes: OK joins the match, ObjectNotFound sends the
                    // player to the lobby named in the reply, and any other code re-enables Quick
                    // Play and shows the error in the header.
                    if (returnCode == ReturnCode.OK)
                    {
                        var response = DataContract.FromParams<MatchmakeResponse>(operationResponse.Parameters);
                        Debug.Log("Matchmake successful: " + response.ServerIP + " - " + response.SessionId);
                        // Passes the spectate flag as it was when the reply arrived, not
                        // necessarily as it was when the request was sent.
                        GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateGameSessionData(response.ServerIP, response.SessionId, null, spectate));
                    }
                    else if (returnCode == ReturnCode.ObjectNotFound)
                    {
                        // This reply still carries a server and session, which are used as the
                        // lobby to load.
                        var response = DataContract.FromParams<MatchmakeResponse>(operationResponse.Parameters);
                        Debug.Log("Matchmake unsuccessful. Joining Lobby " + response.ServerIP + " - " + response.SessionId);
                        GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateLobbyData(response.ServerIP, response.SessionId));
                        // load lobby
                    }
                    else
                    {
                        // Clearing matchmaking lets the Quick Play button work again on the next
                        // pass; errorStatus shows the return code.
                        matchmaking = false;
                        errorStatus = "Matchmake failed: " + returnCode;
                    }

                    break;
                case OpCode.GetSessions:
                    // The list is replaced wholesale, and the next OnGUI pass of the server
                    // browser draws the new rows.
                    var getSessionsResponse = CompactDataContract.FromParams<GetSessionsResponse>(operationResponse.Parameters);
                    sessionList = getSessionsResponse.Sessions;
                    Debug.Log("Received Session List Count: " + getSessionsResponse.Sessions.Count);
                    break;
            }
        }

        private void KontagentExamples()
        {
        }
    }
