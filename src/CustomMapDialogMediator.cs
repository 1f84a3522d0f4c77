/*
 * Mediates the custom-game dialog, where the player picks a game mode and a map and then starts a
 * hosted game. The mode and map button handlers update shared state: selectedType, gameVariation,
 * selectedMap, hasSelectedMap and hasSelectedType. TogglePlayButton enables Start only when a map
 * and a type are both set. Play sends a HostGame request to the home server. When an OK HostGame
 * response arrives, GoToGameStateSignal is dispatched with the returned server and session.
 * OnRegister subscribes to server responses, and ReturnToCustomGame and OnRemove each unsubscribe.
 */
using OpCode = Twitch.DataContracts.HomeServer.OpCode;
using System;
using System.Collections.Generic;
using System.Linq;

using ExitGames.Client.Photon;

using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

using UnityEngine;

using strange.extensions.mediation.impl;

public partial class CustomMapDialogMediator : Mediator
{
    /// <summary>
    /// mapsDict links map ids to their buttons and is filled in InitModeAndMapBtns.
    /// </summary>
    public CustomMapDialogMediator()
    {
        this.mapsDict = new Dictionary<String, MapBtnState>();
        this.selectedMap = string.Empty;
    }

    public override void OnRegister()
    {       
        this.NavigationSignal.Dispatch(NavigableType.GameModeSelection, false);
        this.MainMenuCameraSignal.Dispatch(global::MainMenuCamera.GAME_MODE_SELECTION);

        base.OnRegister();

        // Init mode and map buttons
        this.InitModeAndMapBtns();

        // Subscribe to events
        UIEventListener.Get(this.view.ReturnToCustomGameButton).onClick += this.ReturnToCustomGame;
        // Clicking Start calls Play, which builds and sends the host request.
        UIEventListener.Get(this.view.StartCustomGameButton).onClick += this.Play;

        // Subscribe to Server Events
        this.HomeServerManager.OperationResponseReceived += this.HomeServerManager_OperationResponseReceived;
    }

    /// <summary>
    /// Defaults to DM with variation 9 and marks a type as chosen, so a single map click is enough
    /// to enable Start.
    /// </summary>
    void Start()
    {
        this.selectedType = GameTypes.DM;
        this.gameVariation = 9;
        this.hasSelectedType = true;
    }

    /// <summary>
    /// Only HostGame responses are handled. Other op codes and any non-OK return code are ignored,
    /// leaving the dialog as it was.
    /// </summary>
    private void HomeServerManager_OperationResponseReceived(OpCode opCode, global::Twitch.DataContracts.ReturnCode returnCode, OperationResponse operationResponse)
    {
        switch (opCode)
        {
            case OpCode.HostGame:
                {
                    // Return Code OK
                    if (returnCode == global::Twitch.DataContracts.ReturnCode.OK)
                    {
                        // Get the custom game response
                        CustomGameResponse response = DataContract.FromParams<CustomGameResponse>(operationResponse.Parameters);
                        // Attempt to join the session
                        this.GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateGameSessionData(response.ServerIP, response.SessionId, null, false, PasswordUtilities.ToMd5SaltedHash(this.Password)));

                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run only once per mediator.
    /// OnRegister is its only caller.
    /// </summary>
    private void InitModeAndMapBtns()
    {
        // Set button events
        UIEventListener.Get(this.view.DMButton).onClick += (GameObject obj) => 
        { 
            // SetGameType first hides all three mode overlays, and then the clicked mode's overlay
            // is shown, so exactly one overlay stays active.
            this.SetGameType(GameTypes.DM); 
            // Toggle game mode
            NGUITools.SetActive(this.view.DMButton.DisabledObject, true); 
            this.hasSelectedType = true; 
        };
        
        UIEventListener.Get(this.view.TDMButton).onClick += (GameObject obj) => 
        {         
            this.SetGameType(GameTypes.TDM); 
            // Toggle game mode
            NGUITools.SetActive(this.view.TDMButton.DisabledObject, true); 
            this.hasSelectedType = true; 
        };
        
        UIEventListener.Get(this.view.CTFButton).onClick += (GameObject obj) => 
        { 
            this.SetGameType(GameTypes.CTF); 
            // Toggle game mode
            NGUITools.SetActive(this.view.CTFButton.DisabledObject, true); 
            this.hasSelectedType = true; 
        };

        //DM-Slums
        this.mapsDict.Add("DM-Slums", this.view.SlumsButton);
        //courtyard
        this.mapsDict.Add("courtyard", this.view.CourtyardButton);
        //DM-Burninator
        this.mapsDict.Add("DM-Burninator", this.view.BurninatorButton);
        //DirtyRiver
        this.mapsDict.Add("DirtyRiver", this.view.DryRunButton);
        //Graveyard
        this.mapsDict.Add("Graveyard", this.view.GraveyardButton);
        //Probetown
        this.mapsDict.Add("Probetown", this.view.ProbetownButton);
        //turbine
        this.mapsDict.Add("turbine", this.view.TurbineButton);
        //firstblood
        this.mapsDict.Add("firstblood", this.view.ShortestYardButton);
        //IsleKillya
        this.mapsDict.Add("IsleKillya", this.view.LastResortButton);
        //echelonjr
        this.mapsDict.Add("echelonjr", this.view.PainhouseButton);
        //DM-Ceres
        this.mapsDict.Add("DM-Ceres", this.view.CeresButton);

        // A map click first clears every map's clicked state in SetupMapData and then marks the
        // clicked button, so only one map is highlighted.
        foreach (KeyValuePair<string, MapBtnState> map in this.mapsDict)
        {
            UIEventListener.Get(map.Value).onClick += (GameObject obj) => 
            {  
                this.SetupMapData(map.Key); 
                map.Value.ToggleClicked(true);
            };
        }

        // Set data for empty map
        this.selectedMap = string.Empty;
        // With no map chosen yet, Start stays disabled.
        this.hasSelectedMap = false;
        this.TogglePlayButton();
    }

    /// <summary>
    /// Enables each map that supports the given mode and disables the rest. Map keys missing from
    /// MapsByID are skipped and keep their enabled state. gameVariation changes only if at least
    /// one map supports the mode, using 6 for CTF, 9 for DM, 7 for DD and 8 for TDM.
    /// </summary>
    private void SetGameType(GameTypes type)
    {
        this.ToggleGameModeBtns(type);

        foreach (KeyValuePair<string, MapBtnState> map in this.mapsDict)
        {
            map.Value.ToggleClicked(false);

            // Check if map contains the key
            if (!GlobalGameData.Data.MapsByID.ContainsKey(map.Key))
                continue;
            else
            {
                //CTF
                if (GlobalGameData.Data.MapsByID[map.Key].SupportsCTF && type == GameTypes.CTF)
                {
                    this.selectedType = type;
                    this.gameVariation = 6;
                    map.Value.isEnabled = true;
                    map.Value.SetGrayScale(false);
                }
                //Deathmatch
                else if (GlobalGameData.Data.MapsByID[map.Key].SupportsDM && type == GameTypes.DM)
                {
                    this.selectedType = type;
                    this.gameVariation = 9;
                    map.Value.isEnabled = true;
                    map.Value.SetGrayScale(false);
                }
                else if (GlobalGameData.Data.MapsByID[map.Key].SupportsDomination && type == GameTypes.DD)
                {
                    this.selectedType = type;
                    this.gameVariation = 7;
                    map.Value.isEnabled = true;
                    map.Value.SetGrayScale(false);
                }
                else if (GlobalGameData.Data.MapsByID[map.Key].SupportsTDM && type == GameTypes.TDM)
                {
                    this.selectedType = type;
                    this.gameVariation = 8;
                    map.Value.isEnabled = true;
                    map.Value.SetGrayScale(false);
                }
                //Disable button
                else
                {
                    map.Value.isEnabled = false;
                }
            }
        }

        this.GetDescription(type);

        // Set data for empty map
        this.hasSelectedMap = false;
        // Changing the mode discards the chosen map, so Start stays disabled until a map is
        // clicked again.
        this.selectedMap = null;
        this.TogglePlayButton();
    }

    private void TogglePlayButton()
    {
        // All three conditions must hold, so a null map, an unclicked map or no chosen type keeps
        // Start disabled.
        if(this.selectedMap != null &&this.hasSelectedMap && hasSelectedType)
        {
            this.view.StartCustomGameButton.isEnabled = true;
        }
        else
        {
            this.view.StartCustomGameButton.isEnabled = false;
        }
    }

    /// <summary>
    /// The type argument is not used; all three mode overlays are hidden every time.
    /// </summary>
    private void ToggleGameModeBtns(GameTypes type)
    {
        // Toggle game mode
        NGUITools.SetActive(this.view.DMButton.DisabledObject, false);
        NGUITools.SetActive(this.view.TDMButton.DisabledObject, false);
        NGUITools.SetActive(this.view.CTFButton.DisabledObject, false); 
    }
    
    private void SetupMapData(string selectedMap = null)
    {
        // Toggle off every map
        foreach (KeyValuePair<string, MapBtnState> map in this.mapsDict)
            map.Value.ToggleClicked(false);

        // Parse check data
        this.hasSelectedMap = true;
        // Set map 
        this.selectedMap = selectedMap;

        this.TogglePlayButton();
    }

    /// <summary>
    /// Looks up the mode's default variation and returns that variation's description. A missing
    /// key in either dictionary throws.
    /// </summary>
    private string GetDescription(GameTypes type)
    {
        int variationId = GlobalGameData.Data.GameTypeDefinitions[type].DefaultVariation;
        return GlobalGameData.Data.GameVariationsByID[variationId].Description;
    }

    /// <summary>
    /// Restores navigation and hides the dialog. Removing an event handler that is already removed
    /// does nothing, so OnRemove can safely unsubscribe again afterwards.
    /// </summary>
    private void ReturnToCustomGame(GameObject obj)
    {
        this.NavigationSignal.Dispatch (NavigableType.GameModeSelection, true);
        this.ShowCustomMapDialog.Dispatch(false);

        // UnSubscribe to Events
        this.HomeServerManager.OperationResponseReceived -= this.HomeServerManager_OperationResponseReceived;
    }

    private void OnDestroy()
    {

    }

    /// <summary>
    /// Creates custom game
    /// </summary>
    /// <param name="obj"></param>
    private void Play(GameObject obj)
    {
        // create request: new operation
        CustomGameRequest request = this.GetDefaultCustomGameRequest();

        // The defaults from GetDefaultCustomGameRequest are overwritten here with the host's
        // account, variation, player limit, session name and maps.
        request.Creator = ProfileManager.Profile.AccountId;
        request.GameVariationId = GlobalGameData.Data.GameVariationsByID[this.gameVariation].ID;
        request.MaxPlayers = GlobalGameData.Data.GameVariationsByID[request.GameVariationId].MaxPlayers;
        // The session name is the account name, an underscore and the variation's display name,
        // for example "Player1_Deathmatch".
        request.SessionName = ProfileManager.Profile.AccountName + "_" + GlobalGameData.Data.GameVariationsByID[request.GameVariationId].DisplayName;
        request.Maps = this.PopuplateMapList();

        // The reply comes back through HomeServerManager_OperationResponseReceived, which starts
        // the join.
        global::HomeServerManager.Client.SendOpRequest(OpCode.HostGame, request, true);

        // Reset check data
        this.hasSelectedMap = false;
        // Clearing hasSelectedMap disables Start, so another request needs a new map click.
        this.TogglePlayButton();
    }

    public override void OnRemove()
    {
        this.HomeServerManager.OperationResponseReceived -= this.HomeServerManager_OperationResponseReceived;
        base.OnRemove();
    }

    /// <summary>
    /// The defaults give a public game with no password, levels 0 to 100, at least one player and
    /// 600-second rounds.
    /// </summary>
    private CustomGameRequest GetDefaultCustomGameRequest()
    {
        CustomGameRequest defaultCustomGameRequest = new CustomGameRequest
        {
            AllowPowerupSpawns = true,
            AllowSpectators = false,
            AllowWeaponSpawns = true,
            InitialPlayerLevel = ProfileManager.Profile.Rank.CurrentRank,
            MaxLevel = 100,
            MaxOCR = 4000,
            MinLevel = 0,
            MinPlayers = 1,
            Password = string.Empty,
            PasswordProtected = false,
            SecondsPerRound = 600
        };
        return defaultCustomGameRequest;
    }

    /// <summary>
    /// Builds the map rotation. The chosen map is followed by every other matchmaking map that
    /// supports the selected type, the list is shuffled, and the chosen map is moved back to the
    /// front. For example, with Graveyard chosen and A and B eligible, the shuffle might give [B,
    /// Graveyard, A], and the result is then [Graveyard, B, A].
    /// </summary>
    private List<string> PopuplateMapList()
    {
        List<string> list = new List<string>();
        
        // picked map
        if (this.selectedMap != null)
        {
            list.Add(this.selectedMap);
        }

        //Add all maps to the list
        foreach (KeyValuePair<string, MapDefinition> current in GlobalGameData.Data.MapsByID)
        {
            // The chosen map's own key is skipped so it appears only once in the list.
            if (list[0] != null && list[0] != current.Key && current.Value.AvailableForMatchmaking && this.SupportsActiveGameType(this.selectedType, current.Value))
                list.Add(current.Key);
        }

        // Shuffle the map values
        list =  list.OrderBy(x => UnityEngine.Random.value).ToList();

        // Remove the submitted map and submitt it first in the list
        list.Remove(this.selectedMap);
        list.Insert(0, this.selectedMap);

        return list;
    }

    /// <summary>
    /// Repeats the per-mode support checks used in SetGameType, returning true when the map
    /// supports the requested type.
    /// </summary>
    private bool SupportsActiveGameType(GameTypes type, MapDefinition map)
    {
        //CTF
        if (map.SupportsCTF && type == GameTypes.CTF)
        {
            return true;
        }
        //Deathmatch
        else if (map.SupportsDM && type == GameTypes.DM)
        {
            return true;
        }
        else if (map.SupportsDomination && type == GameTypes.DD)
        {
            return true;
        }
        else if (map.SupportsTDM && type == GameTypes.TDM)
        {
            return true;
        }
        return false;
    }
}
