/*
 * Sets up and runs bot matches in a level: Awake searches the scene for level objects, adds AI
 * helper components to pickup spawners, gathers roaming locations and usable player spawns, and
 * fills a pool of threat-data objects. Start waits for the local player, attaches an AiLocalPlayer
 * to it, and casts the game session to the regular or the TD AI session type. It then waits until
 * HasSpawnedAllEntities is set before running a round coroutine. That coroutine pushes a sequence
 * of RoundState phases to the session and starts a tick that regenerates health while the round
 * state is Playing. Entities are registered by GameObject into a lookup and into living, agent and
 * item lists, each receiving a rising round index, and threat events are passed from here to the
 * agents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.DataContracts.GameServer;

namespace ZALDATEC
{
    public partial class AiSceneManager : MonoBehaviour
    {
        // GETTERS AND SETTERS
        public static AiSceneManager Instance
        {
            // Finds the scene's instance on first access and caches it in the backing field; if
            // the scene has none, the getter returns null and the search repeats on the next
            // access.
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<AiSceneManager>();
                }
                return AiSceneManager.instance;
            }
        }


        /// <summary>
        /// This one kept for legacy reference
        /// </summary>
        public bool PlayerIsInvulnerable { get; set; }

        /// <summary>
        /// Holds only spawns with team None that are flagged UseInAI, as filtered by
        /// SetupPlayerSpawns.
        /// </summary>
        public List<SO_PlayerSpawn> PlayerSpawns => _playerSpawners_gameType;
        public List<IItem> Items => _items;

        /// <summary>
        /// Roaming targets for bots: scene Ai_Location objects or the TD end zone, plus any spawns
        /// flagged as roaming targets.
        /// </summary>
        public List<IItem> LocationItems => _ai_location_items;
        public List<ILivingEntity> LivingEntities => _livingEntities;

        public ILivingEntity Player { get; set; }

        /// <summary>
        /// The agents among the living entities, kept in step with _livingEntities by
        /// RegisterEntity and UnRegisterEntity.
        /// </summary>
        public List<AiBot> AgentEntities => _agentEntities;

        /// <summary>
        /// Start polls this once per frame, and no round begins until other code sets it to true.
        /// </summary>
        public bool HasSpawnedAllEntities { get; set; }


        /// <summary>
        /// Drops both session references, clears the living-entity, item and GameObject registries,
        /// and empties the agent manager's pool.
        /// </summary>
        public void OnThisDestroy()
        {
            if (this.aiSession != null)
                this.aiSession = null;
            if (this.tdAiSession != null)
                this.tdAiSession = null;
            this.UnregisterAll();
            AiAgentManager.Instance.ClearPool();
        }


        public Vector3[] SpawnPoints { get; set; }

        // AWAKE and START 
        private void Awake()
        {
            // Get Player Invunernable
            GameObject runInEditor = GameObject.Find("_AI");
            // The "_AI" object's AiRunInEditor setting is only read inside the editor, so in a
            // build the property keeps its default.
            if (runInEditor != null)
            {
                var runInEditorComponent = runInEditor.GetComponent<AiRunInEditor>();

                if (runInEditorComponent != null && Application.isEditor)
                {
                    this.PlayerIsInvulnerable = runInEditorComponent.PlayerIsInvulnerable;
                }
            }

            // Setup threat data pool
            AiGamePlay_ThreatData lookForEntityData = null;
            // Prefills 100 threat-data objects so GetThreatDataFromPool can usually dequeue
            // instead of allocating.
            for (int i = 0; i < 100; i++)
            {
                lookForEntityData = new AiGamePlay_ThreatData();
                queue_Pool_ThreatData.Enqueue(lookForEntityData);
            }
            // Publishes the cover layer through the static AiLayers so other AI code can read it
            // without a reference to this manager.
            AiLayers.cover = coverLayer;

            // The registries are created here, so RegisterEntity and the list getters depend on
            // Awake having already run.
            _rayTestLookup = new Dictionary<GameObject, AiRayTest>();
            _entityLookup = new Dictionary<GameObject, IEntity>();
            _livingEntities = new List<ILivingEntity>();
            _items = new List<IItem>();
            _agentEntities = new List<AiBot>();


            // TD sessions hide the regular "Player starts" group, which this code expects to exist
            // in TD scenes; other sessions hide a "TDMode" object if one is found.
            if (GameSession.Instance.IsTdAISession)
            {
                GameObject.Find("Player starts").gameObject.SetActive(false);
            }
            else
            {
                // GameObject.Find returns only active objects, so a "TDMode" object that is
                // already inactive is left as it is.
                if (GameObject.Find("TDMode"))
                {
                    GameObject.Find("TDMode").gameObject.SetActive(false);
                }
            }

            // Each search returns only objects that are active when Awake runs.
            _movingPlatforms = FindObjectsOfType<SO_MovingPlatform>();
            _jumpPads = FindObjectsOfType<SO_JumpPad>();
            _jumpLinks = FindObjectsOfType<Ai_JumpLink>();
            _teleporters = FindObjectsOfType<SO_Teleporter>();
            _tractorBeams = FindObjectsOfType<SO_TractorBeam>();

            _playerSpawners_all = FindObjectsOfType<SO_PlayerSpawn>();
            _buffPowerupSpawners = FindObjectsOfType<SO_BuffPowerupSpawner>();
            _giftSpawners = FindObjectsOfType<SO_GiftSpawn>();
            _weaponSpawners = FindObjectsOfType<SO_WeaponSpawner>();
            _healthSpawners = FindObjectsOfType<SO_HealthSpawner>();
            _armorSpawners = FindObjectsOfType<SO_ArmorSpawner>();
            _ammoSpawners = FindObjectsOfType<SO_AmmoSpawner>();
            _grenadeLauncherSpawners = FindObjectsOfType<SO_GrenadeLauncher>();

            _capturePoints = FindObjectsOfType<SO_CapturePoint>();
            _destructibles = FindObjectsOfType<SO_Destructible>();
            _flagSpawners = FindObjectsOfType<SO_FlagSpawn>();

            // Regular sessions use every Ai_Location in the scene as a roaming target, while TD
            // sessions use only the one on the end zone.
            if (!GameSession.Instance.IsTdAISession)
            {
                _customLocations = FindObjectsOfType<Ai_Location>();
                SetupCustomLocations(_customLocations);
            }
            else
            {
                SetupTDCustomLocation();
            }

            // Runs after the locations are set up, so spawn-based roaming targets are appended
            // after the scene locations in _ai_location_items.
            SetupPlayerSpawns(_playerSpawners_all);
            SetupJumpPads(_jumpPads);
            SetupJumpLinks(_jumpLinks);

            // Each pickup spawner gets a matching AI companion component on its own GameObject.
            SetupWeaponItems(_weaponSpawners);
            SetupHealthItems(_healthSpawners);
            SetupArmorItems(_armorSpawners);
            SetupAmmoItems(_ammoSpawners);
            SetupGrenadeLauncherItems(_grenadeLauncherSpawners);
            SetupBuffItems(_buffPowerupSpawners);
        }

        /// <summary>
        /// Runs as a coroutine so it can poll one frame at a time until LocalPlayer exists.
        /// </summary>
        private IEnumerator Start()
        {
            // Player spawn is called on awake
            while (LocalPlayer.Instance == null)
            {
                yield return null;
            }

            // The component added here becomes Player and is the one fetched again below for the
            // session.
            AiLocalPlayer aiLocalPlayer = LocalPlayer.Instance.gameObject.AddComponent<AiLocalPlayer>();
            Player = aiLocalPlayer;

            // check session type
            if (GameSession.Instance.IsTdAISession)
            {
                // An `as` cast yields null when the session is of another type; if both casts
                // fail, the editor branch below runs.
                tdAiSession = GameSession.Instance as TdAiGameSession;
            }
            else
            {
                aiSession = GameSession.Instance as AiGameSession;
            }

            if (aiSession != null)
            {
                Debug.Log("AiSceneManager    -    Start()    AiGameSession");

                // MAIN GAME SESSION 
                aiSession.AiLocalPLayer = LocalPlayer.Instance.gameObject.GetComponent<AiLocalPlayer>();
                // Reports the level as loaded with bots through the analytics service.
                BetaAnalytics.Instance.PrepairAnalyticsData("load_match_bot", aiSession.LevelName, null);
            }
            else if (tdAiSession != null)
            {
                Debug.Log("AiSceneManager    -    Start()    TdAiGameSession");

                //TD GAME SESSION
                tdAiSession.AiLocalPLayer = LocalPlayer.Instance.gameObject.GetComponent<AiLocalPlayer>();
                BetaAnalytics.Instance.PrepairAnalyticsData("load_match_bot", tdAiSession.LevelName, null);
            }
            else
            {
                Debug.Log("AiSceneManager    -    Start()    EditorSession");
                // IN EDITOR 
            }

            // Blocks the round until spawning code elsewhere reports that every entity is in
            // place.
            while (!HasSpawnedAllEntities)
            {
                yield return null; // use null to wait 1 frame
            }

            StartNewGameRound();
        }

        /// <summary>
        /// Keeps the coroutine handle so EndRoundRoutine can stop the round sequence early.
        /// </summary>
        void StartNewGameRound()
        {
            // CHECK FOR TD or REGULAR SESSIONS

            if (GameSession.Instance.IsTdAISession)
            {
                gameStateRoutine = StartCoroutine(StartTDRound());
            }
            else
            {
                gameStateRoutine = StartCoroutine(StartRound());
            }

        }

        /// <summary>
        /// Used to call end prematurely due to whole round complete by the player
        /// </summary>
        public void EndRoundRoutine()
        {
            // Stops only the round-sequencing coroutine; ServerUpdateTick coroutines are started
            // separately and keep running until the round state leaves Playing.
            if (gameStateRoutine != null)
            {
                StopCoroutine(gameStateRoutine);
                gameStateRoutine = null;
            }
        }

        public void OnQuitMatch()
        {
            // Stops every coroutine on this behaviour, including the round sequence and all
            // regeneration ticks.
            StopAllCoroutines();
        }

        /// <summary>
        /// Notifies each Agent entity through its AiBot component and then the local player; every
        /// entity of type Agent must carry an AiBot component.
        /// </summary>
        public void OnRoundStart()
        {
            AiBot aiBot = null;
            for (int i = 0; i < _livingEntities.Count; i++)
            {
                if (_livingEntities[i].entityType == EntityType.Agent)
                {
                    aiBot = _livingEntities[i].gameObject.GetComponent<AiBot>();
                    aiBot.OnRoundStart();
                }
            }

            if (Player != null)
            {
                Player.gameObject.GetComponent<AiLocalPlayer>().OnRoundStart();
            }
        }

        /// <summary>
        /// Same bot notification as OnRoundStart without touching the local player, for bots added
        /// after the round has begun.
        /// </summary>
        public void StartNewBots()
        {
            AiBot aiBot = null;
            for (int i = 0; i < _livingEntities.Count; i++)
            {
                if (_livingEntities[i].entityType == EntityType.Agent)
                {
                    aiBot = _livingEntities[i].gameObject.GetComponent<AiBot>();
                    aiBot.OnRoundStart();
                }
            }
        }

        /// <summary>
        /// Notifies the bots, raises the bot-round-finished achievement event, and then notifies
        /// the local player.
        /// </summary>
        public void OnRoundEnd()
        {
            AiBot aiBot = null;
            for (int i = 0; i < _livingEntities.Count; i++)
            {
                if (_livingEntities[i].entityType == EntityType.Agent)
                {
                    aiBot = _livingEntities[i].gameObject.GetComponent<AiBot>();
                    aiBot.OnRoundEnd();
                }
            }

            SteamAchivementHandler.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.BotRoundFinished, null);

            if (Player != null)
            {
                Player.gameObject.GetComponent<AiLocalPlayer>().OnRoundEnd();
            }
        }

        private IEnumerator StartRound()
        {
            GameSession.Instance.GameplayState = GameplayStates.Playing;

			// With an AI session the phases run as countdown, playing, ending and a buffer, all
			// sent through one reused RoundState whose three fields are set before each push. For
			// example, with countDownTime 5, roundTime 300 and endTime 10, a bot match lasts 5 +
			// 300 + 10 + 20 = 335 seconds.
			if (aiSession != null)
			{

                RoundState roundState = new RoundState();
                
                roundState.NewState = RoundState.StateEnum.Countdown;
                roundState.StateDuration = countDownTime;
                roundState.SecondsRemaining = countDownTime;
                // The countdown and both ending phases are only sent when the session uses bots;
                // without bots, play begins immediately and no ending is sent from here.
                if (aiSession.GetUseBots)
                {
                    aiSession.AiSetGameRoundState(roundState);
                    yield return new WaitForSeconds(countDownTime);
                }
                Debug.Log("!!!!!! Start Playing");

                roundState.NewState = RoundState.StateEnum.Playing;
                roundState.StateDuration = roundTime;
                roundState.SecondsRemaining = roundTime;
				aiSession.AiSetGameRoundState(roundState);
				// Regeneration ticks every 0.05 seconds until
				// GameSession.Instance.CurrentRoundState is no longer Playing.
				StartCoroutine(ServerUpdateTick(0.05f));

				// Waits for the full round time; a round that finishes earlier must be cut short
				// with EndRoundRoutine.
				yield return new WaitForSeconds(roundTime);
                if (aiSession.GetUseBots)
                {
                    Debug.Log("!!!!!! Round Ending");
                    roundState.NewState = RoundState.StateEnum.Ending;
                    roundState.StateDuration = endTime;
                    roundState.SecondsRemaining = endTime;
                    aiSession.AiSetGameRoundState(roundState);
                    yield return new WaitForSeconds(endTime);

                    // After the ending phase a fixed 20-second buffer is announced as a second
                    // Ending state.
                    float roundBufferTime = 20.0f;

                    Debug.Log("!!!!!! Round Is Over    -    buffer time: " + roundBufferTime);

                    roundState.NewState = RoundState.StateEnum.Ending;
                    roundState.StateDuration = roundBufferTime;
                    roundState.SecondsRemaining = roundBufferTime;
                    aiSession.AiSetGameRoundState(roundState);
                    yield return new WaitForSeconds(roundBufferTime);  
                }
            }
            else
            {
                // Without a session (as in the editor) there is no countdown or ending: bots start
                // at once, the state is set straight to Playing, and the coroutine finishes while
                // the tick keeps running.
                OnRoundStart();
                GameSession.Instance.CurrentRoundState = RoundState.StateEnum.Playing;

                StartCoroutine(ServerUpdateTick(0.05f));
            }
        }

        /// <summary>
        /// TD variant: the countdown is always sent, and the round ends once the spawner's wave
        /// count reaches its maximum rather than after roundTime.
        /// </summary>
        private IEnumerator StartTDRound()
        {
            GameSession.Instance.GameplayState = GameplayStates.Playing;

            if (tdAiSession != null)
            {
                RoundState roundState = new RoundState();
                roundState.NewState = RoundState.StateEnum.Countdown;
                roundState.StateDuration = countDownTime;
                roundState.SecondsRemaining = countDownTime;
                tdAiSession.AiSetGameRoundState(roundState);
                yield return new WaitForSeconds(countDownTime);

                roundState.NewState = RoundState.StateEnum.Playing;
                roundState.StateDuration = roundTime;
                roundState.SecondsRemaining = roundTime;
                tdAiSession.AiSetGameRoundState(roundState);
                StartCoroutine(ServerUpdateTick(0.05f));

                // Checked once per second; for example, with GetMaxWaves 10 the loop exits when
                // GetCurrentWave reaches 10.
                while (AiTdSessionSpawner.Instance.GetCurrentWave < AiTdSessionSpawner.Instance.GetMaxWaves)
                {
                    // do nothing until round is over
                    yield return new WaitForSeconds(1f);
                }

                // Checked again because OnThisDestroy can clear tdAiSession while the waves are
                // still running.
                if (tdAiSession != null)
                {
                    roundState.NewState = RoundState.StateEnum.Ending;
                    roundState.StateDuration = endTime;
                    roundState.SecondsRemaining = endTime;
                    tdAiSession.AiSetGameRoundState(roundState);
                    yield return new WaitForSeconds(endTime);

                    float roundBufferTime = 20.0f;
                    roundState.NewState = RoundState.StateEnum.Ending;
                    roundState.StateDuration = roundBufferTime;
                    roundState.SecondsRemaining = roundBufferTime;
                    tdAiSession.AiSetGameRoundState(roundState);
                    yield return new WaitForSeconds(roundBufferTime);
                }
            }
            else
            {
                OnRoundStart();
                GameSession.Instance.CurrentRoundState = RoundState.StateEnum.Playing;

                StartCoroutine(ServerUpdateTick(0.05f));
            }
        }

        // REGENERATION 
        private IEnumerator ServerUpdateTick(float time)
        {
            // The state is checked before each wait, so the loop never runs if the round is not
            // Playing at the start, and one final regeneration runs after the wait in which the
            // state changes.
            while (GameSession.Instance.CurrentRoundState == RoundState.StateEnum.Playing)
            {
                // At 0.05 seconds this aims at about 20 ticks per second, but WaitForSeconds
                // resumes no faster than one frame at a time.
                yield return new WaitForSeconds(time);

                for (int i = 0; i < _livingEntities.Count; i++)
                {
                    _livingEntities[i].HealthRegen();
                }
            }
        }

        /// <summary>
        /// Passes a world threat event to every agent; an agent is skipped only when it is the
        /// source entity and its own round index equals the event's index.
        /// </summary>
        public void OnGlobalThreatEvent(WorldEventType eventType, ThreatType threatType, IEntity entity, int gameRoundObjectIndex, Vector3 actualEventPosition)
        {
            AiBot aiBot = null;

            int _gameRoundObjectIndex = 0;

            // An index of -1 means there is no round object, and no agent is notified.
            if (gameRoundObjectIndex == -1)
            {
                return;
            }

            _gameRoundObjectIndex = gameRoundObjectIndex;

            for (int i = 0; i < _livingEntities.Count; i++)
            {
                if (_livingEntities[i].entityType == EntityType.Agent)
                {
                    // Agent entries are cast directly to AiBot, so any Agent of another class
                    // would throw here.
                    aiBot = (AiBot)_livingEntities[i];

                    if (_livingEntities[i] != entity || gameRoundObjectIndex != aiBot.gameRoundObjectIndex)
                    {
                        aiBot.OnGlobalThreatEvent(eventType, threatType, entity, _gameRoundObjectIndex, actualEventPosition);
                    }
                }
            }
        }


        /// <summary>
        /// Adds each scene location as a roaming target and moves it to the "Apex_Level_Objects"
        /// layer.
        /// </summary>
        private void SetupCustomLocations(Ai_Location[] items)
        {
            if (items != null)
            {
                Ai_Location ai_item = null;

                for (int i = 0; i < items.Length; i++)
                {
                    ai_item = items[i];
                    _ai_location_items.Add(ai_item);

                    // CUSTOM JUMP LOCATIONS SETUP
                    ai_item.gameObject.layer = LayerMask.NameToLayer("Apex_Level_Objects");
                }

            }
        }

        /// <summary>
        /// Grab end zone as location item for TD mode
        /// </summary>
        void SetupTDCustomLocation()
        {
            Ai_TdEndZone tdEndZone;
            // Uses UnityEngine.Object's implicit bool, so a missing end zone or a missing
            // Ai_Location on it leaves the list unchanged.
            if ((tdEndZone = FindObjectOfType<Ai_TdEndZone>()))
            {
                Ai_Location loc;
                if ((loc = tdEndZone.gameObject.GetComponent<Ai_Location>()))
                {
                    _ai_location_items.Add(loc);
                }
            }
        }

        private void SetupPlayerSpawns(SO_PlayerSpawn[] items)
        {
            if (items != null)
            {
                SO_PlayerSpawn folderItem = null;

                for (int i = 0; i < items.Length; i++)
                {
                    // SET PLAYER SPAWN ITEM
                    folderItem = items[i];

                    // Only spawns with no team (free-for-all) are considered, and only those
                    // flagged UseInAI are kept.
                    if (folderItem.Team == TwitchTeams.None)
                    {
                        //FFA
                        if (folderItem.UseInAI)
                        {
                            _playerSpawners_gameType.Add(folderItem);

                            // Spawns flagged as roaming targets get a new Ai_Location and are
                            // moved to the same layer as the scene locations.
                            if (folderItem.UseAsAIRoamingTarget)
                            {
                                _ai_location_items.Add(folderItem.gameObject.AddComponent<Ai_Location>());
                                folderItem.gameObject.layer = LayerMask.NameToLayer("Apex_Level_Objects");
                            }
                        }
                    }
                }

                // RANDOMIZE SPAWN LOCATIONS
                nextSpawnPointIndex = UnityEngine.Random.Range(0, _playerSpawners_gameType.Count);
            }
        }

        private void SetupBuffItems(SO_BuffPowerupSpawner[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    // Adds the AI-side buff powerup spawner component beside each scene buff
                    // powerup spawner.
                    items[i].gameObject.AddComponent<Ai_BuffPowerupSpawner>();
                }
            }
        }

        private void SetupGrenadeLauncherItems(SO_GrenadeLauncher[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].gameObject.AddComponent<Ai_GrenadeLauncherSpawner>();
                }
            }
        }

        private void SetupWeaponItems(SO_WeaponSpawner[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].gameObject.AddComponent<Ai_WeaponSpawner>();
                }
            }
        }

        private void SetupHealthItems(SO_HealthSpawner[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].gameObject.AddComponent<Ai_HealthSpawner>();
                }
            }
        }

        private void SetupArmorItems(SO_ArmorSpawner[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].gameObject.AddComponent<Ai_ArmorSpawner>();
                }
            }
        }

        private void SetupAmmoItems(SO_AmmoSpawner[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].gameObject.AddComponent<Ai_AmmoSpawner>();
                }
            }
        }

        private void SetupMovingPlatforms(SO_MovingPlatform[] platforms)
        {
            if (platforms != null)
            {
                SO_MovingPlatform platform = null;

                Ai_MovingPlatform ai_platform = null;

                for (int i = 0; i < platforms.Length; i++)
                {
                    platform = platforms[i];
                    // Instantiates the prefab as a child of each platform with worldPositionStays
                    // false, so it takes the prefab's local offset, and then activates and
                    // initializes it against that platform.
                    ai_platform = Instantiate(prefab_movingPlatform, platform.transform, false);
                    ai_platform.gameObject.SetActive(true);
                    ai_platform.Initialize(platform);
                }
            }
        }

        private void SetupJumpPads(SO_JumpPad[] jumpPads)
        {
            if (jumpPads != null)
            {
                SO_JumpPad jumpPad = null;

                Ai_JumpPad ai_jumppad = null;

                for (int i = 0; i < jumpPads.Length; i++)
                {
                    jumpPad = jumpPads[i];
                    // Same pattern as for moving platforms, with the walkable area mask passed to
                    // Initialize.
                    ai_jumppad = Instantiate(prefab_jumpPad, jumpPad.transform, false);
                    ai_jumppad.gameObject.SetActive(true);
                    ai_jumppad.Initialize(jumpPad, walkableAreaMask);
                }
            }
        }

        /// <summary>
        /// Dequeues a pooled object, or allocates a new one when the pool is empty; callers return
        /// it through RecycleThreatData.
        /// </summary>
        public AiGamePlay_ThreatData GetThreatDataFromPool()
        {
            AiGamePlay_ThreatData threatData = null;

            if (queue_Pool_ThreatData.Count > 0)
            {
                threatData = queue_Pool_ThreatData.Dequeue();
            }
            else
            {
                threatData = new AiGamePlay_ThreatData();
            }

            return threatData;
        }

        public void RecycleThreatData(AiGamePlay_ThreatData threatData)
        {
            // Cleared before enqueueing so the next taker starts blank; each object must be
            // recycled only once, or it sits in the queue twice.
            threatData.Clear();
            queue_Pool_ThreatData.Enqueue(threatData);
        }

        private void SetupJumpLinks(Ai_JumpLink[] jumpLinks)
        {
            if (jumpLinks != null)
            {
                Ai_JumpLink jumpLink = null;

                for (int i = 0; i < jumpLinks.Length; i++)
                {
                    jumpLink = jumpLinks[i];
                    jumpLink.gameObject.SetActive(true);
                    // Jump links already sit in the scene, so they are only activated and
                    // initialized in place, with no prefab.
                    jumpLink.Initialize(walkableAreaMask);
                }
            }
        }

        /// <summary>
        /// Round-robin over the filtered spawns. For example, with 3 spawns and the index at 2, the
        /// call returns spawn 2 and moves the index to 3, and the next call wraps to 0. At least
        /// one spawn is required, because an empty list makes the indexer throw.
        /// </summary>
        public SO_PlayerSpawn GetNextSpawnLocation()
        {
            nextSpawnPointIndex = nextSpawnPointIndex >= _playerSpawners_gameType.Count ? 0 : nextSpawnPointIndex;

            SO_PlayerSpawn spawn = _playerSpawners_gameType[nextSpawnPointIndex];

            ++nextSpawnPointIndex;

            return spawn;
        }

        public SO_PlayerSpawn GetRandomSpawnLocation()
        {
            SO_PlayerSpawn spawn = null;

            // Returns null instead of throwing when there are no usable spawns.
            if (_playerSpawners_gameType.Count > 0)
            {
                int randSpawnPointIndex = UnityEngine.Random.Range(0, _playerSpawners_gameType.Count);
                spawn = _playerSpawners_gameType[randSpawnPointIndex];
            }

            return spawn;
        }

        /// <summary>
        /// Each call returns one more than the previous, so registered entities get distinct,
        /// rising indexes.
        /// </summary>
        public int GetNextGameRoundObjectIndex()
        {
            lastGameRoundObjectIIndex += 1;
            return lastGameRoundObjectIIndex;
        }

        /// <summary>
        /// A GameObject that is already registered returns false with nothing changed, so its index
        /// is kept. Agents go into both the living and agent lists, and types other than the three
        /// handled ones are only stored in the lookup.
        /// </summary>
        public bool RegisterEntity(IEntity entity)
        {
            if (_entityLookup.ContainsKey(entity.gameObject) == false)
            {
                _entityLookup.Add(entity.gameObject, entity);

                if (entity.entityType == EntityType.LivingEntity)
                {
                    _livingEntities.Add(entity as ILivingEntity);
                }
                else if (entity.entityType == EntityType.Agent)
                {
                    _livingEntities.Add(entity as ILivingEntity);
                    _agentEntities.Add(entity as AiBot);
                }
                else if (entity.entityType == EntityType.Item)
                {
                    _items.Add(entity as IItem);
                }

                // The index is assigned only after the entity is in its lists, and only on first
                // registration.
                entity.gameRoundObjectIndex = GetNextGameRoundObjectIndex();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors RegisterEntity and returns false for an unknown GameObject; the entity's round
        /// index is left unchanged.
        /// </summary>
        public bool UnRegisterEntity(IEntity entity)
        {
            if (_entityLookup.ContainsKey(entity.gameObject) == true)
            {
                _entityLookup.Remove(entity.gameObject);

                if (entity.entityType == EntityType.LivingEntity)
                {
                    _livingEntities.Remove(entity as ILivingEntity);
                }
                else if (entity.entityType == EntityType.Agent)
                {
                    _livingEntities.Remove(entity as ILivingEntity);
                    _agentEntities.Remove(entity as AiBot);
                }
                else if (entity.entityType == EntityType.Item)
                {
                    _items.Remove(entity as IItem);
                }

                return true;
            }

            return false;
        }

        public void UnregisterAll()
        {
            // Empties the living-entity list, the item list and the GameObject lookup.
            _livingEntities.Clear();
            _items.Clear();
            _entityLookup.Clear();
        }

        public void SpawnAgent(AgentType type, Vector3 position, Quaternion rotation, bool belowGround = false)
        {
            // Takes an agent from the manager's pool and registers it; the new entity is not
            // returned.
            IAgent agent = AiAgentManager.Instance.SpawnAgent(type, position, rotation);
            IEntity entity = agent as IEntity;
            RegisterEntity(entity);
        }

        public void SpawnAgent_NoPool(AgentType type, Vector3 position, Quaternion rotation, GameObject prefab, bool belowGround = false)
        {
            // Same as SpawnAgent, but the given prefab is used outside the pool.
            IAgent agent = AiAgentManager.Instance.SpawnAgent_NoPool(type, position, rotation, prefab);
            IEntity entity = agent as IEntity;
            RegisterEntity(entity);
        }

        /// <summary>
        /// Unpooled spawn that also returns the registered entity to the caller.
        /// </summary>
        public IEntity SpawnAgent_ReturnEntity(AgentType type, Vector3 position, Quaternion rotation, GameObject prefab, bool belowGround = false)
        {
            IAgent agent = AiAgentManager.Instance.SpawnAgent_NoPool(type, position, rotation, prefab);
            IEntity entity = agent as IEntity;
            RegisterEntity(entity);
            return entity;
        }

        public IEntity GetEntityByGameObject(GameObject go)
        {
            IEntity entity;
            // Returns null for a GameObject that was never registered or has been unregistered.
            if (_entityLookup.TryGetValue(go, out entity))
            {
                return entity;
            }

            return null;
        }

        /// <summary>
        /// Linear search by the bot player's server id; returns null if no agent matches.
        /// </summary>
        public AiBot GetAgentByBotId(int id)
        {
            for (int i = 0; i < _agentEntities.Count; i++)
            {
                if (_agentEntities[i].BotPlayer.ServerId == id)
                {
                    return _agentEntities[i];
                }
            }

            return null;
        }

        public ILivingEntity GetLivingEntityByGameObject(GameObject go)
        {
            // The `as` cast gives null both for unknown GameObjects and for registered entities
            // that are not living.
            return GetEntityByGameObject(go) as ILivingEntity;
        }

        public void ItemWasPickedUp(IItem item)
        {
            // Hides the item's imposter, if it has one, while the item is picked up; ItemRespawned
            // shows it again.
            if(item.Imposter != null)
                 item.Imposter.SetActive(false);
        }

        public void ItemRespawned(IItem item)
        {
            if(item.Imposter != null)
                 item.Imposter.SetActive(true);
        }

        /// <summary>
        /// Builds the mod set for a weapon from the player's profile when the profile owns it, and
        /// otherwise from the definition's mods marked IncludeWithWeapon.
        /// </summary>
        public PlayerWeaponData GetPlayerWeaponData(string weaponId)
        {
            var weaponData = new PlayerWeaponData();
            weaponData.WeaponID = weaponId;
            if (ProfileManager.Profile.Weapons.ByID.ContainsKey(weaponId))
            {
                var weapon = ProfileManager.Profile.Weapons.ByID[weaponId];
                foreach (var modId in weapon.AttachedMods.Values)
                {
                    WeaponModDefinition modDef = null;
                    // Mods attached in the profile but absent from the weapon definition are
                    // logged and skipped.
                    if (!weapon.Definition.Mods.TryGetValue(modId, out modDef))
                    {
                        Debug.LogError("Weapon: " + weaponId + " has unknown mod: " + modId);
                        continue;
                    }
                    // The map is keyed by category, so a later mod in the same category replaces
                    // an earlier one.
                    weaponData.Mods[modDef.ModCategory] = modDef.Id;
                }
            }
            else
            {
                var weaponDef = GlobalGameData.Data.GetWeaponByID(weaponId);
                var includedMods = weaponDef.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList();
                foreach (var mod in includedMods)
                {
                    weaponData.Mods[mod.ModCategory] = mod.Id;
                }
            }

            return weaponData;
        }

        /// <summary>
        /// Puts the weapon into the loadout slot named by its definition; any other slot value
        /// leaves the loadout unchanged.
        /// </summary>
        public void AddToWeaponLoadOutData(PlayerWeaponData weaponData, PlayerWeaponLoadoutData loadOutData)
        {
            var weaponDef = GlobalGameData.Data.WeaponsByID[weaponData.WeaponID];
            switch (weaponDef.Slot)
            {
                case WeaponSlots.Primary:
                    loadOutData.PrimaryWeapon = weaponData;
                    break;
                case WeaponSlots.Secondary:
                    loadOutData.SecondaryWeapon = weaponData;
                    break;
                case WeaponSlots.Melee:
                    loadOutData.MeleeWeapon = weaponData;
                    break;
                case WeaponSlots.Grenade:
                    loadOutData.GrenadeWeapon = weaponData;
                    break;
            }
        }

    }

}
