/*
 * Fills the mode labels and wires the mode buttons when the mediator registers. Each mode label
 * shows the description of that mode's default variation. The any-mode button and the three mode
 * buttons dispatch a matchmaking request, then open the lobby and close the nav bar and mode
 * selection, in that order. The exploration, training and custom buttons only dispatch signals
 * that open other dialogs. Last, the draggable panel's reset position is set according to whether
 * all elements fit within the screen width.
 */
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using strange.extensions.mediation.impl;
using UnityEngine;

public partial class CustomGameDialogMediator : Mediator
{
    public override void OnRegister()
    {
        base.OnRegister();
        view.DeathmatchLabel.text = GetDescription(GameTypes.DEATH_MATCH);
        view.TeamDeathmatchLabel.text = GetDescription(GameTypes.TEAM_DEATH_MATCH);
        view.CaptureTheFlagLabel.text = GetDescription(GameTypes.CAPTURE_THE_FLAG);
        view.CustomGameLabel.text = LocDataManager.GetString(LocStrings.Custom);

        // No filters are set here, so the request goes out with MatchmakeRequest's default values.
        UIEventListener.Get(view.AnyModeButton.gameObject).onClick += delegate(GameObject obj)
        {
            RequestMatchmakeSignal.Dispatch(new MatchmakeRequest());
            NavigationSignal.Dispatch(NavigableType.Lobby, true);
            NavigationSignal.Dispatch(NavigableType.NavBar, false);
            NavigationSignal.Dispatch(NavigableType.GameModeSelection, false);
        };

        // Both the type filter and the variation filter are on. The variation is the mode's
        // default, the same one whose description the label shows.
        UIEventListener.Get(view.DeathmatchButton.gameObject).onClick += delegate(GameObject obj)
        {
            MatchmakeRequest request = new MatchmakeRequest();
            request.GameType = GameTypes.DEATH_MATCH;
            request.GameTypeFilterEnabled = true;
            request.GameVariationFilterEnabled = true;
            request.GameVariationId = GlobalGameData.Data.GameTypeDefinitions[GameTypes.DEATH_MATCH].DefaultVariation;
            RequestMatchmakeSignal.Dispatch(request);
            NavigationSignal.Dispatch(NavigableType.Lobby, true);
            NavigationSignal.Dispatch(NavigableType.NavBar, false);
            NavigationSignal.Dispatch(NavigableType.GameModeSelection, false);
        };

        UIEventListener.Get(view.TeamDeathmatchButton.gameObject).onClick += delegate(GameObject obj)
        {
            MatchmakeRequest request = new MatchmakeRequest();
            request.GameType = GameTypes.TEAM_DEATH_MATCH;
            request.GameTypeFilterEnabled = true;
            request.GameVariationFilterEnabled = true;
            request.GameVariationId = GlobalGameData.Data.GameTypeDefinitions[GameTypes.TEAM_DEATH_MATCH].DefaultVariation;
            RequestMatchmakeSignal.Dispatch(request);
            NavigationSignal.Dispatch(NavigableType.Lobby, true);
            NavigationSignal.Dispatch(NavigableType.NavBar, false);
            NavigationSignal.Dispatch(NavigableType.GameModeSelection, false);
        };

        UIEventListener.Get(view.CTFButton.gameObject).onClick += delegate(GameObject obj)
        {
            MatchmakeRequest request = new MatchmakeRequest();
            request.GameType = GameTypes.CAPTURE_THE_FLAG;
            request.GameTypeFilterEnabled = true;
            request.GameVariationFilterEnabled = true;
            request.GameVariationId = GlobalGameData.Data.GameTypeDefinitions[GameTypes.CAPTURE_THE_FLAG].DefaultVariation;
            RequestMatchmakeSignal.Dispatch(request);
            NavigationSignal.Dispatch(NavigableType.Lobby, true);
            NavigationSignal.Dispatch(NavigableType.NavBar, false);
            NavigationSignal.Dispatch(NavigableType.GameModeSelection, false);
        };

        UIEventListener.Get(view.ExplorationButton.gameObject).onClick += delegate(GameObject obj)
        {
            ShowSPModeDialog.Dispatch(true);
        };

        UIEventListener.Get(view.TrainingButton.gameObject).onClick += delegate(GameObject obj)
        {
            List<bool> exploreData = new List<bool>();
            exploreData.Add(true); //needed to show the right text
            exploreData.Add(true); //need to show a training sign
            ShowExploreMapDialog.Dispatch(exploreData);
        };

        UIEventListener.Get(view.CustomButton.gameObject).onClick += delegate(GameObject obj)
        {
            ShowCustomMapDialog.Dispatch(true);
        };

        // With elementwidth 428 and spacing 36, four elements need 1856 pixels. A 1920-wide screen
        // fits them, so the panel resets at x 0.5. A 1280-wide screen does not, so it resets at
        // 0.15.
        float containerWidth = (view.elementwidth + view.elementSpacing) * view.elementNum;
        bool hideDragging = containerWidth < Screen.width; // less than whole screen
        if (hideDragging) view.draggablePanel.relativePositionOnReset = Vector2.right*0.5f;
        else view.draggablePanel.relativePositionOnReset = new Vector2(0.15f, 0f);
        view.draggablePanel.resetPositionNow = true;
    }

    /// <summary>
    /// The type needs an entry in GameTypeDefinitions, and its default variation needs one in
    /// GameVariationsByID. The button requests rely on the same lookups.
    /// </summary>
    private string GetDescription(GameTypes type)
    {
        int defaultVariationID = GlobalGameData.Data.GameTypeDefinitions[type].DefaultVariation;
        return GlobalGameData.Data.GameVariationsByID[defaultVariationID].Description;
    }
}
