/*
 * Runs a local play session with no server: the constructor registers it as the current session,
 * picks the map definition by the active scene's name and starts the map image download. Entering
 * the game state spawns the local player, starts a round clock and chains three steps through
 * success callbacks: load the asset manifest, then set up the UI and load game data, then give the
 * player a default loadout. OnUpdate dispatches the start signal once that chain ends and turns
 * debug keys into ammo, grenade, speed-buff, GUI and round-clock changes, while OnGUI draws a
 * prompt for equipping a weapon by id. AI mode turns on when an "_AI" object's AiRunInEditor has
 * RunInEditor set; it activates that object's children and enables SendWeaponFireToServer, which
 * otherwise returns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZALDATEC;
public class EditorGameSession : GameSession
{
	/// <summary>
	/// Backspace flips this; while it is false, OnGUI returns before drawing anything.
	/// </summary>
	private bool drawGUI = true;
	/// <summary>
	/// -1 means the weapon prompt is closed; 0 or more means it is open and counts OnGUI calls
	/// since it opened. Pressing M while it is above 0 closes it; otherwise M opens it at 0.
	/// </summary>
	private int changeWeaponPrompt = -1;
	/// <summary>
	/// Text typed into the prompt; it goes back to "weap-" after each Enter.
	/// </summary>
	private string weaponId = "weap-";
	/// <summary>
	/// Toggled by U and reset to false on entering the game state; while it is true, OnUpdate sets
	/// FullAmmo on every update.
	/// </summary>
	private bool infiniteAmmo;
    /// <summary>
    /// Set in OnEnterGameState and cleared nowhere in this class; it gates SendWeaponFireToServer
    /// and disables the E grenade key.
    /// </summary>
    private bool WeAreInAiMode = false;
    /// <summary>
    /// Makes sure GameSessionStartedSignal is dispatched at most once per session.
    /// </summary>
    private bool started;

	public EditorGameSession()
	{
        // The static instance is assigned before the UI root's InitSession receives this session.
        GameSession.Instance = this;
		this.Settings = new GameVariationDefinition();
		this.AllowChat = false;

        string activeScene = SceneManager.GetActiveScene().name;

        if (GlobalGameData.Data.MapsByID.ContainsKey(activeScene))
        {
            this.mapDefinition = GlobalGameData.Data.MapsByID[activeScene];
        }
        else
        {
            // A scene with no entry in MapsByID gets an empty map definition, so a missing id does
            // not throw.
            this.mapDefinition = new MapDefinition();
        }

        if (!string.IsNullOrEmpty(mapDefinition.InGameMapImage))
        {
            // The minimap is only filled in when the download calls back, which can be after the
            // session has started quitting.
            WebTextureManager.GetWebTexture(mapDefinition.InGameMapImage, TextureFormat.ARGB32, null, this.HandleLargeMapImageLoaded);
        }


        PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.InitSession(this);

    }

    public override int ServerTimeInMS
    {
        get
        {
            return 0;
        }
    }

    private void HandleLargeMapImageLoaded(WebTexture webTexture)
    {
        // Once the session is quitting, a late texture is ignored rather than handed to the
        // minimap.
        if (this.Quitting)
        {
			return;
		}

        // The minimap image is placed using the bounds stored in the map definition.
        Rect mapBounds = mapDefinition.MinimapBounds.ToRect();
        PrefabSingletonBehaviour<MinimapManager>.Instance.SetMap(webTexture.Image, mapBounds);
    }


    /// <summary>
    /// Spawns the player, starts the clock and the asset loading, then tells the session UI the
    /// game state has begun; loading continues in the callbacks.
    /// </summary>
    public override void OnEnterGameState()
    {
        this.infiniteAmmo = false;

        // This fixed spawn point is only used when the scene has no SO_PlayerSpawn; its zero
        // forward vector makes LookRotation return the identity rotation.
        Vector3 spawnPosition = new Vector3(6.34f, 4.99f, 10.07f);
        Vector3 spawnForward = new Vector3(0f, 0f, 0f);

        MapSettings.Initialize();

        UIManager.RemoveOtherAudioListeners();

        UIManager.Instance.UIAudioListener.enabled = false;

        GameObject aiObjectLocator = GameObject.Find("_AI");

        if (aiObjectLocator != null)
        {
            AiRunInEditor aiInEditor = aiObjectLocator.GetComponent<AiRunInEditor>();
            if (aiInEditor != null && aiInEditor.RunInEditor)
            {
                WeAreInAiMode = true;
                this.DoInitialLevelSetup();
                this.ScoreboardData = new ScoreboardData();
                // Every direct child of "_AI" is activated, so AI agents only come alive when
                // RunInEditor is set.
                for (int i = 0; i < GameObject.Find("_AI").transform.childCount; ++i)
                {
                    GameObject.Find("_AI").transform.GetChild(i).gameObject.SetActive(true);
                }
                
            }
        }

        List<SO_PlayerSpawn> playerSpawners = new List<SO_PlayerSpawn>();
        // Unity's FindObjectsOfType returns only active objects, so spawners on inactive objects
        // are never picked.
        GameObject[] allGameObjects = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));

        for (int i = 0; i < allGameObjects.Length; i++)
        {
            GameObject go = allGameObjects[i];
            SO_PlayerSpawn playerSpawnerScript = go.GetComponent<SO_PlayerSpawn>();
            if (playerSpawnerScript != null)
            {
                playerSpawners.Add(playerSpawnerScript);
            }
        }

        if (playerSpawners.Count > 0)
        {
            // The upper bound of the integer Random.Range is exclusive; with 3 spawners the index
            // is 0, 1 or 2.
            int randomIndex = UnityEngine.Random.Range(0, playerSpawners.Count);
            UnityEngine.Debug.Log("Found " + playerSpawners.Count + " spawners. Chosing index " + randomIndex);
            SO_PlayerSpawn randomSpawner = playerSpawners[randomIndex];

            spawnPosition = randomSpawner.gameObject.transform.position;
            spawnForward = randomSpawner.gameObject.transform.forward;
        }


        GameObject localPlayerGo = (GameObject)GameObject.Instantiate(ResourceBundle.Load("Prefabs/Server Objects/Players/LocalPlayer"), spawnPosition, Quaternion.LookRotation(spawnForward));
				
        // The player is parented under a new "Server Objects" container, which is stored on the
        // session.
        this.ServerObjectContainer = new GameObject("Server Objects");
        localPlayerGo.transform.parent = this.ServerObjectContainer.transform;
				
        this.LocalPlayer = localPlayerGo.GetComponent<LocalPlayer>();

        this.GameplayState = GameplayStates.Playing;
        ServerTimeController.FindObjects();
        // The clock starts at 0 with a 600-second (10 × 60) round.
        ServerTimeController.UpdateRoundTime(0f, 10f * 60f);

        Debug.Log("SetupPlayer()");

        // The error callbacks only put an error on the loading overlay, so on failure Initialized
        // stays false and the start signal is never sent.
        AssetManager.LoadAssetManifest(new Action(this.OnFinishedLoadingManifest), new Action(this.OnErrorLoadingManifest));

        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEnterGameState();
    }

    private void OnFinishedLoadingManifest()
    {
        // The session UI prefab is created only after the manifest has loaded and before game data
        // is requested.
        this.SetupUI();
        GameDataManager.LoadGameData(new Action(this.OnFinishedLoadingGameData), new Action(this.OnErrorLoadingGameData));
    }

    private void OnFinishedLoadingGameData()
    {
        // OnUpdate waits for this flag before dispatching the start signal on its next call.
        Initialized = true;

        this.SetupPlayer();
        // The loading overlay is hidden only after the loadout has been given to the player.
        LoadingOverlayHideSignal.Dispatch();
    }

    private void OnErrorLoadingManifest()
    {
        LoadingOverlaySetDataSignal.Dispatch(new Twitch.Client.Shared.Model.LoadingOverlayData() {
            LargeLabel = "Error",
            SmallLabel = "Could not load the asset manifest",
            DebugLabel = "Could not load the asset manifest",
        });
    }

    private void OnErrorLoadingGameData()
    {
        LoadingOverlaySetDataSignal.Dispatch(new Twitch.Client.Shared.Model.LoadingOverlayData() {
            LargeLabel = "Error",
            SmallLabel = "Could not load the game data",
            DebugLabel = "Could not load the game data",
        });
    }

    public override void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Does nothing outside AI mode. Projectile weapons spawn their prefab locally, and hitscan
    /// weapons raise a weapon-fire threat event at the player's position for the AI. Other shot
    /// types are ignored.
    /// </summary>
    public override void SendWeaponFireToServer(Twitch.Math.Vector3 position, Twitch.Math.Vector3[] rays, WeaponFireFlags[] shotFlags, WeaponDefinition weaponDef)
    {
        if (!WeAreInAiMode)
        {
            return;
        }
        if (weaponDef.ShotType == ShotType.Projectile)
        {
            WeaponScript spawnedWeapon = global::LocalPlayer.Instance.GetWeaponInSlot(weaponDef.Slot);
            if (spawnedWeapon == null)
            {
                Debug.LogWarning(string.Concat("Unable to find loadout data for weapon: ", weaponDef.Id));
                return;
            }

            // The prefab name comes from the weapon instance in the player's slot, not from the
            // definition passed in.
            string prefabName = spawnedWeapon.Settings.ProjectilePrefab.GetValue();

            if (string.IsNullOrEmpty(prefabName))
            {
                Debug.LogWarning(string.Concat("No projectile prefab defined for weapon: ", weaponDef.Id));
            }
            else
            {
                UnityEngine.Object projectileObj = ResourceBundle.Load(string.Concat("Prefabs/Server Objects/Imposters/Projectiles/" ,prefabName));
                // The projectile appears half a unit ahead of the gun camera along the main
                // camera's forward.
                GameObject objGrenade = (GameObject)UnityEngine.Object.Instantiate(projectileObj, LocalPlayer.GunCamera.transform.position + (0.5f * LocalPlayer.MainCamera.transform.forward), LocalPlayer.GunCamera.transform.rotation);
                objGrenade.transform.parent = ImposterContainer.transform;
                OfflineSessionGrenade grenadeScriptRef = objGrenade.AddComponent<OfflineSessionGrenade>();
                if (GameSession.Instance.IsOfflineSession)
                {
                    // The grenade's source entity is set only in an offline session.
                    grenadeScriptRef.sourceEntity = ZALDATEC.AiSceneManager.Instance.Player;
                }
                // Initial velocity is the weapon's projectile speed times the camera forward; at
                // speed 20 it is 20 units per second along the view.
                grenadeScriptRef.Init(spawnedWeapon.Settings.ProjectileSpeed.GetValue() * LocalPlayer.MainCamera.transform.forward, spawnedWeapon, null, 0);
            }
        }else if(weaponDef.ShotType == ShotType.Hitscan)
        {
            AiSceneManager.Instance.OnGlobalThreatEvent(WorldEventType.WeaponFire, ThreatType.Enemy, AiSceneManager.Instance.Player, AiSceneManager.Instance.Player.gameRoundObjectIndex, AiSceneManager.Instance.Player.gameObject.transform.position);
        }
    }

    public override void OnUpdate()
    {
        // The state is forced to Playing both before and after the base update, which overrides
        // anything the base update sets.
        this.GameplayState = GameplayStates.Playing;

        // The session counts as started on its first update after loading, when the session UI's context (made in
        // its Start) is there to hear it, as the other sessions start after their level load.
        if (Initialized && !started)
        {
            started = true;
            GameSessionStartedSignal.Dispatch(GameType);
        }

        base.OnUpdate();

        this.GameplayState = GameplayStates.Playing;

        if (this.infiniteAmmo)
        {
            this.LocalPlayer.FullAmmo = true;
        }

        bool isPlaying = this.GameplayState == GameplayStates.Playing;
        if (isPlaying)
        {

            if (Input.GetKeyDown(KeyCode.M))
            {
                this.changeWeaponPrompt = this.changeWeaponPrompt > 0 ? -1 : 0;
            }

            if (Input.GetKeyDown(KeyCode.E) && !WeAreInAiMode)
            {
                this.ThrowGrenade();
            }

            if (Input.GetKeyDown(KeyCode.U))
            {
                this.infiniteAmmo = !this.infiniteAmmo;
            }

            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                this.drawGUI = !this.drawGUI;
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                this.ToggleSpeedBoost();
            }

            // Clock and reset keys only work when neither the tutorial nor the gun range is
            // enabled.
            if(!GameplayTutorialManager.Enabled && !GunRangeManager.Enabled )
            {
                if (Input.GetKeyDown(KeyCode.R))
                {
                    ObjectExploder[] parts = (ObjectExploder[])UnityEngine.Object.FindObjectsOfType(typeof(ObjectExploder));

                    foreach (var p in parts)
                    {
                        p.Reset();
                    }

                    // R resets every ObjectExploder and restarts the clock at 0 while keeping the
                    // current duration.
                    ServerTimeController.UpdateRoundTime(0f, ServerTimeController.RoundDuration);
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    // Adds 30 seconds, capped at the duration: current 590 of 600 becomes 600.
                    float newCurrent = Mathf.Min(ServerTimeController.CurrentTime + 30f, ServerTimeController.RoundDuration);
                    ServerTimeController.UpdateRoundTime(newCurrent, ServerTimeController.RoundDuration);
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    // Subtracts 30 seconds, floored at 0: current 20 becomes 0.
                    ServerTimeController.UpdateRoundTime(Mathf.Max(0f, ServerTimeController.CurrentTime - 30f), ServerTimeController.RoundDuration);
                }

                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    float newDuration = ServerTimeController.RoundDuration + 30f;
                    // Lengthens the round by 30 seconds; the current time is clamped to the new
                    // duration.
                    ServerTimeController.UpdateRoundTime(Mathf.Min(ServerTimeController.CurrentTime, newDuration), newDuration);
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    // Shortens the round by 30 seconds but not below 10. With duration 30 and
                    // current 25, both become 10.
                    float newDuration = Mathf.Max(10f, ServerTimeController.RoundDuration - 30f);
                    ServerTimeController.UpdateRoundTime(Mathf.Min(ServerTimeController.CurrentTime, newDuration), newDuration);
                }
            }
        }

        // The clock advances on every update, whatever the gameplay state.
        ServerTimeController.Update();
    }

    public override void OnGUI()
    {
        if (!this.drawGUI)
        {
            return;
        }

        if (this.changeWeaponPrompt > -1)
        {
            // An empty box covers the whole screen behind the prompt.
            GUI.Box(new Rect(0.0f, 0.0f, (float)Screen.width, (float) Screen.height), string.Empty);

            // A 200×200 group centred on screen; at 1920×1080 it starts at x 860, y 440.
            Rect rect = new Rect(0.5f * (Screen.width - 200.0f), 0.5f * (Screen.height - 200.0f), 200.0f, 200.0f);

            GUI.BeginGroup(rect);

            GUILayout.Box("Enter a new weaponId:");

            GUI.SetNextControlName("WeaponIdField");

            this.weaponId = GUILayout.TextField(this.weaponId, GUILayout.Width(190.0f));

            // Keyboard focus is forced onto the text field only once the prompt has been drawn
            // more than five times since opening.
            if (this.changeWeaponPrompt > 5)
            {
                GUI.FocusControl("WeaponIdField");
            }

            GUI.EndGroup();

            this.changeWeaponPrompt++;

            if (Event.current.keyCode == KeyCode.KeypadEnter || Event.current.keyCode == KeyCode.Return)
            {
                // A missing prefix is added, so "rifle" becomes "weap-rifle"; an id not in
                // WeaponsByID is ignored, but the prompt still closes.
                if (!weaponId.StartsWith("weap-"))
                {
                    weaponId = "weap-" + weaponId;
                }
                if (GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
                {
                    this.EquipWeapon(GlobalGameData.Data.WeaponsByID[weaponId]);
                }
				
                this.changeWeaponPrompt = -1;
                this.weaponId = "weap-";
            }
		}
	}

    private void SetupPlayer()
    {
        // Only the primary weapon is equipped. The others are only stored in their slots.
        this.SetWeapon(GlobalGameData.Data.WeaponsByID[GlobalGameData.Data.GameSettings.DefaultProfileWeaponLoadoutPrimaryWeaponID], true);
        // The loadout ids come from GameSettings and are read straight from WeaponsByID, so an id
        // missing from the data throws.
        this.SetWeapon(GlobalGameData.Data.WeaponsByID[GlobalGameData.Data.GameSettings.DefaultProfileWeaponLoadoutSecondaryWeaponID], false);
        this.SetWeapon(GlobalGameData.Data.WeaponsByID[GlobalGameData.Data.GameSettings.DefaultProfileWeaponLoadoutMeleeWeaponID], false);
        this.SetWeapon(GlobalGameData.Data.WeaponsByID[GlobalGameData.Data.GameSettings.DefaultProfileWeaponLoadoutGrenadeWeaponID], false);

		this.LocalPlayer.SetupArmsModel(GlobalGameData.Data.GameSettings.DefaultProfileAvatarLoadoutArmSlotID, GlobalGameData.Data.GameSettings.DefaultProfileAvatarLoadoutHandSlotID);
    }

	/// <summary>
	/// Instantiates the session context view prefab and attaches it to the HUD container.
	/// </summary>
	private void SetupUI()
	{
        GameObject ui = (GameObject)GameObject.Instantiate(ResourceBundle.Load(GameSessionContextView.PREFAB_PATH));
            
		GameObjectUtilities.AttachToParent(ui, UIManager.Instance.HUDContainer);
	}

    /// <summary>
    /// Stores a weapon in its slot with every mod flagged IncludeWithWeapon; mods are keyed by
    /// category, so a later mod of the same category replaces an earlier one.
    /// </summary>
    private void SetWeapon(WeaponDefinition weaponDefinition, bool equip)
    {
        PlayerWeaponData weaponData = new PlayerWeaponData();
        weaponData.WeaponID = weaponDefinition.Id;
		
        List<WeaponModDefinition> includedMods = weaponDefinition.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList<WeaponModDefinition>();
		
        foreach (WeaponModDefinition mod in includedMods)
        {
            weaponData.Mods[mod.ModCategory] = mod.Id;
        }

		this.LocalPlayer.SetPlayerWeaponDataInSlot(weaponDefinition.Slot, weaponData);
		
		if (equip)
        {
			this.LocalPlayer.SetEquippedWeapon(weaponDefinition.Slot, EquipType.Equip);
		}
    }

    /// <summary>
    /// A null definition is ignored. Melee and grenade weapons are stored in their slot without
    /// being equipped, so the current weapon stays in hand.
    /// </summary>
    private void EquipWeapon(WeaponDefinition weaponDef)
    {
        if (weaponDef != null)
        {
            LocalPlayer.Instance.SetPlayerWeaponDataInSlot(weaponDef.Slot, CreatePlayerWeaponData(weaponDef.Id));

            if (weaponDef.Slot != WeaponSlots.MeleeSlot && weaponDef.Slot != WeaponSlots.GrenadeSlot)
            {
                LocalPlayer.Instance.SetEquippedWeapon(weaponDef.Slot, EquipType.Equip);
            }
        }
    }

    /// <summary>
    /// Uses the same mod rule as SetWeapon but finds the definition by id through GetWeaponByID.
    /// </summary>
    private PlayerWeaponData CreatePlayerWeaponData(string weaponId)
    {
        PlayerWeaponData weaponData = new PlayerWeaponData();
        weaponData.WeaponID = weaponId;

        WeaponDefinition weaponDef = GlobalGameData.Data.GetWeaponByID(weaponId);
        List<WeaponModDefinition> includedMods = weaponDef.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList<WeaponModDefinition>();

        foreach (WeaponModDefinition mod in includedMods)
        {
            weaponData.Mods[mod.ModCategory] = mod.Id;
        }

        return weaponData;
    }

    private void ThrowGrenade()
    {
        // No grenade is thrown while the grenade magazine is empty.
        if (this.LocalPlayer.GrenadeWeapon.MagAmmo == 0)
        {
            return;
        }

        GameObject objGrenade = (GameObject)GameObject.Instantiate(ResourceBundle.Load("Prefabs/Server Objects/Imposters/Projectiles/" + this.LocalPlayer.GrenadeWeapon.Settings.ProjectilePrefab.GetValue()), LocalPlayer.GunCamera.transform.position + (0.5f * LocalPlayer.MainCamera.transform.forward), LocalPlayer.GunCamera.transform.rotation);
        OfflineSessionGrenade grenadeScriptRef = objGrenade.AddComponent<OfflineSessionGrenade>();
        // Thrown grenades use a fixed speed of 30 along the camera forward and, unlike projectiles
        // in SendWeaponFireToServer, are not parented to a container.
        grenadeScriptRef.Init(30.0f * LocalPlayer.MainCamera.transform.forward, LocalPlayer.GrenadeWeapon, null, 0);
    }

    /// <summary>
    /// Toggles buff 202: removes it if the player has it, otherwise applies it to self with an
    /// ExpireTime of 0.
    /// </summary>
    private void ToggleSpeedBoost()
    {
        if (this.LocalPlayer.Buffs.HasBuff(202))
        {
            RemovePlayerBuff packet = new RemovePlayerBuff();
            packet.BuffId = 202;
            this.LocalPlayer.Buffs.ProcessRemovePlayerBuff(packet, true);
        }
        else
        {
            ApplyPlayerBuff packet = new ApplyPlayerBuff();
            packet.BuffId = 202;
            packet.Flags = BuffFlags.Self;
            packet.ExpireTime = 0;
            this.LocalPlayer.Buffs.ProcessApplyPlayerBuff(packet, true);
        }
    }
}
