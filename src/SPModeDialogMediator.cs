/*
 * Runs the single-player setup dialog, where the player picks a mode and a map and Play dispatches
 * an AI match. Mode buttons call SetGameType, which enables the map buttons listed for that mode,
 * sets the tdMode and useBots flags, and keeps or clears the current map. Map buttons call
 * SetupMapData, which records the chosen map. Both paths end in TogglePlayButton, which enables
 * Play only once a mode and a map are both chosen. The three level arrays, filled during
 * OnRegister, decide which maps each mode allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch.Client.Shared.Model;
using UnityEngine;

public partial class SPModeDialogMediator : strange.extensions.mediation.impl.Mediator
{
    /// <summary>
    /// SetGameType maps each choice to match settings: Explore uses no bots and no TD, Annihilator
    /// uses bots, and TdMode uses bots with the TD match data.
    /// </summary>
    public enum SpMode
    {
        ExploreMapMode,
        AnnihilatorMode,
        TdMode
    }

    /// <summary>
    /// Map buttons are keyed by level name. The keys are the same strings the level arrays hold and
    /// the match data receives.
    /// </summary>
    private Dictionary<string, MapBtnState> mapsDict;
    private string[] exploreMapModeLevels;
    private string[] annihilatorModeLevels;
    private string[] tdModeLevels;
    private string selectedMap;
    private SpMode selectedType;
    /// <summary>
    /// hasSelectedMap and hasSelectedType, together with a non-null selectedMap, gate the Play
    /// button.
    /// </summary>
    private bool hasSelectedMap;
    private bool hasSelectedType;
    /// <summary>
    /// useBots is passed into the match data, and tdMode chooses between the two match data types
    /// in Play.
    /// </summary>
    private bool useBots;
    private bool tdMode;

    public SPModeDialogMediator()
    {
        mapsDict = new Dictionary<string, MapBtnState>();
        // The empty string is in none of the level arrays, so a mode switch made before any map
        // click finds no map available.
        selectedMap = String.Empty;
    }

    public override void OnRegister()
    {
        NavigationSignal.Dispatch(NavigableType.GameModeSelection, false);
        MainMenuCameraSignal.Dispatch(MainMenuCamera.GAME_MODE_SELECTION);

        base.OnRegister();

        // Wires the buttons and fills the level arrays before any click can arrive, and leaves
        // Play disabled because no map is chosen yet.
        InitModeAndMapBtns();
        UIEventListener.Get(view.ReturnToCustomGameButton.gameObject).onClick += ReturnToCustomGame;
        UIEventListener.Get(view.StartSPGameButton.gameObject).onClick += Play;
    }

    private void Start()
    {
        // Defaults to explore mode and counts it as selected, so picking a map alone enables Play.
        // The false flags match what SetGameType sets for explore mode.
        selectedType = SpMode.ExploreMapMode;
        hasSelectedType = true;
        useBots = false;
        tdMode = false;
    }

    private void InitModeAndMapBtns()
    {
        //Init btns
        UIEventListener.Get(view.ExploreMapButton.gameObject).onClick += delegate (GameObject obj)
        {
            SetGameType(SpMode.ExploreMapMode);
            // SetGameType hides the DisabledObject on all three mode buttons first, so only the
            // clicked mode shows it afterwards.
            NGUITools.SetActive(view.ExploreMapButton.DisabledObject, true);
            hasSelectedType = true;
        };
        UIEventListener.Get(view.AnnihilatorButton.gameObject).onClick += delegate (GameObject obj)
        {
            SetGameType(SpMode.AnnihilatorMode);
            NGUITools.SetActive(view.AnnihilatorButton.DisabledObject, true);
            hasSelectedType = true;
        };
        UIEventListener.Get(view.TDButton.gameObject).onClick += delegate (GameObject obj)
        {
            SetGameType(SpMode.TdMode);
            NGUITools.SetActive(view.TDButton.DisabledObject, true);
            hasSelectedType = true;
        };

        //Must set names accordingly
        mapsDict.Add("DM-Slums", view.SlumsButton);
        mapsDict.Add("courtyard", view.CourtyardButton);
        mapsDict.Add("DM-Burninator", view.BurninatorButton);
        mapsDict.Add("DirtyRiver", view.DryRunButton);
        mapsDict.Add("Probetown", view.ProbetownButton);
        mapsDict.Add("turbine", view.TurbineButton);
        mapsDict.Add("firstblood", view.ShortestYardButton);
        mapsDict.Add("IsleKillya", view.LastResortButton);
        mapsDict.Add("Graveyard", view.GraveyardButton);
        mapsDict.Add("echelonjr", view.PainhouseButton);
        mapsDict.Add("DM-Ceres", view.CeresButton);

        // Dictionary.Add throws on a repeated key, so these entries can only be added once per
        // mediator. Each handler passes its own level name to SetupMapData.
        foreach (var map in mapsDict)
        {
            UIEventListener.Get(map.Value.gameObject).onClick += delegate (GameObject obj)
            {
                SetupMapData(map.Key);
            };
        }

        // SetGameType and CheckMapStillAvailable both read these arrays, so they must be filled
        // before any mode button is clicked.
        SetupLevelArrays();
        selectedMap = string.Empty;
        hasSelectedMap = false;
        TogglePlayButton();
    }

    /// <summary>
    /// Clears the clicked state of every map button except the current map. It clears that one too
    /// if the new mode does not list it. Example: with "courtyard" selected, switching to TdMode
    /// finds it missing from tdModeLevels, so the selection becomes null and Play is disabled.
    /// Switching to Annihilator keeps it and re-runs SetupMapData.
    /// </summary>
    private void SetGameType(SpMode type)
    {
        ToggleGameModeBtns(type);
        var mapAvailable = CheckMapStillAvailable(type);
        selectedType = type;

        foreach (var btn in mapsDict)
        {
            if (btn.Key != selectedMap || !mapAvailable)
                btn.Value.ToggleClicked(false);

            // For a listed map the button is enabled and un-grayed, and the mode's tdMode and
            // useBots values are set. Those flags change only when at least one map matches.
            if (type == SpMode.ExploreMapMode)
            {
                for (var i = 0; i < exploreMapModeLevels.Length; i++)
                {
                    if (btn.Key == exploreMapModeLevels[i])
                    {
                        tdMode = false;
                        useBots = false;
                        btn.Value.isEnabled = true;
                        btn.Value.SetGrayScale(false);
                        break;
                    }
                }
            }
            else if (type == SpMode.AnnihilatorMode)
            {
                for (var i = 0; i < annihilatorModeLevels.Length; i++)
                {
                    if (btn.Key == annihilatorModeLevels[i])
                    {
                        tdMode = false;
                        useBots = true;
                        btn.Value.isEnabled = true;
                        btn.Value.SetGrayScale(false);
                        break;
                    }

                    // Runs for each level name checked before a match. An unlisted map therefore
                    // ends disabled, while a listed map is enabled again when the loop reaches its
                    // entry.
                    btn.Value.isEnabled = false;
                }
            }
            else if (type == SpMode.TdMode)
            {
                for (var i = 0; i < tdModeLevels.Length; i++)
                {
                    if (btn.Key == tdModeLevels[i])
                    {
                        tdMode = true;
                        useBots = true;
                        btn.Value.isEnabled = true;
                        btn.Value.SetGrayScale(false);
                        break;
                    }

                    btn.Value.isEnabled = false;
                }
            }
            else
            {
                btn.Value.isEnabled = false;
            }
        }

        if (!mapAvailable)
        {
            hasSelectedMap = false;
            selectedMap = null;
            TogglePlayButton();
        }
        else
        {
            SetupMapData(selectedMap);
        }
    }

    /// <summary>
    /// Returns false when selectedMap is null or empty, since no array holds such an entry.
    /// </summary>
    private bool CheckMapStillAvailable(SpMode type)
    {
        switch (type)
        {
            case SpMode.ExploreMapMode:
                return exploreMapModeLevels.Contains(selectedMap);
    
            case SpMode.AnnihilatorMode:
                return annihilatorModeLevels.Contains(selectedMap);
    
            case SpMode.TdMode:
                return tdModeLevels.Contains(selectedMap);
        }

        return false;
    }

    private void CheckMapAvailable(KeyValuePair<string, MapBtnState> btn, SpMode type)
    {
        if (type == SpMode.ExploreMapMode)
        {
            for (var i = 0; i < exploreMapModeLevels.Length; i++)
            {
                if (btn.Key == exploreMapModeLevels[i])
                {
                }
            }
        }
        else if (type == SpMode.AnnihilatorMode)
        {
            for (var i = 0; i < annihilatorModeLevels.Length; i++)
            {
                if (btn.Key == annihilatorModeLevels[i])
                {
                }
            }
        }
    }

    private void TogglePlayButton()
    {
        if (selectedMap != null && hasSelectedMap && hasSelectedType)
        {
            view.StartSPGameButton.isEnabled = true;
        }
        else
        {
            view.StartSPGameButton.isEnabled = false;
        }
    }

    private void ToggleGameModeBtns(SpMode type)
    {
        NGUITools.SetActive(view.ExploreMapButton.DisabledObject, false);
        NGUITools.SetActive(view.AnnihilatorButton.DisabledObject, false);
        NGUITools.SetActive(view.TDButton.DisabledObject, false);
    }

    /// <summary>
    /// The optional parameter shadows the field, and the assignment below copies it across. tdMode
    /// is recomputed from the current mode, so it stays consistent after a mode switch.
    /// </summary>
    private void SetupMapData(string selectedMap = null)
    {
        foreach (var btn in mapsDict)
        {
            // The button for the chosen map keeps its clicked state. All the others are unclicked.
            if (btn.Key != selectedMap)
                btn.Value.ToggleClicked(false);
        }

        hasSelectedMap = true;
        this.selectedMap = selectedMap;
        tdMode = selectedType == SpMode.TdMode;
        TogglePlayButton();
    }

    private void ReturnToCustomGame(GameObject obj)
    {
        NavigationSignal.Dispatch(NavigableType.GameModeSelection, true);
        ShowSPModeDialog.Dispatch(false);
    }

    private void OnDestroy()
    {
    }

    private void Play(GameObject obj)
    {
        // Disabling Play first means another click cannot dispatch a second match until a map is
        // chosen again.
        hasSelectedMap = false;
        TogglePlayButton();

        // Both match data types carry the map name and the useBots flag last set by SetGameType.
        if (tdMode == false)
            GoToGameStateSignal.Dispatch(new GameStateAIMatchData(null, selectedMap, useBots));
        else
            GoToGameStateSignal.Dispatch(new GameStateTdAIMatchData(null, selectedMap, useBots));
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    /// <summary>
    /// Map availability per mode: explore lists all eleven keys of mapsDict, annihilator lists
    /// nine, and TD lists two.
    /// </summary>
    private void SetupLevelArrays()
    {
        exploreMapModeLevels = new string[] {
            "DM-Slums",
            "courtyard",
            "DM-Burninator",
            "DirtyRiver",
            "Probetown",
            "turbine",
            "firstblood",
            "IsleKillya",
            "Graveyard",
            "echelonjr",
            "DM-Ceres"
        };

        annihilatorModeLevels = new string[] {
            "DM-Slums",
            "courtyard",
            "DM-Burninator",
            "DirtyRiver",
            "Probetown",
            "turbine",
            "firstblood",
            "Graveyard",
            "echelonjr"
        };

        tdModeLevels = new string[] {
            "Graveyard",
            "DirtyRiver"
        };
    }

    /// <summary>
    /// Returns true only when the map's support flag for the given type is set. Example: a map
    /// supporting only DM, asked about CTF, falls through all four checks to false.
    /// </summary>
    private bool SupportsActiveGameType(Twitch.GameTypes type, Twitch.MapDefinition map)
    {
        if (map.SupportsCTF && type == Twitch.GameTypes.CTF)
        {
            return true;
        }

        if (map.SupportsDM && type == Twitch.GameTypes.DM)
        {
            return true;
        }

        if (map.SupportsDomination && type == Twitch.GameTypes.Domination)
        {
            return true;
        }

        if (map.SupportsTDM && type == Twitch.GameTypes.TDM)
        {
            return true;
        }

        return false;
    }
}
