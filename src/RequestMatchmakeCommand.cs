/*
 * Sends a matchmake request to the home server and acts on the return code. OK sends the game to a
 * session on the returned server. WriteMessage shows the lobby and connects the lobby client
 * there. Two codes have their own system message or error dialog, and any other code gets a
 * generic error dialog. Both joining paths hide the nav bar. The command stays retained from the
 * request until the response handler releases it.
 */
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using ExitGames.Client.Photon;
using UnityEngine;
using System;
using Twitch;
using Twitch.Client.Shared.Signals;
using Twitch.Client.Shared.Model.Popup;
using Twitch.Shared;
using Twitch.Client.Shared.Model;
using strange.extensions.command.impl;

public class RequestMatchmakeCommand : Command
{
    #region Injection
    [Inject]
    public MatchmakeRequest MatchmakeRequest { get; set; }

    [Inject]
    public LobbyClient LobbyClient { get; set; }

    [Inject]
    public HomeServerManager HomeServerManager { get; set; }

    [Inject]
    public NavigationSignal NavigationSignal { get; set; }

    [Inject]
    public PopupSignal PopupSignal { get; set; }

    [Inject]
    public GoToGameStateSignal GoToGameStateSignal { get; set; }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        Retain();
        HomeServerManager.CallOpRequest(OpCode.Matchmake, MatchmakeRequest, OnMatchmakeResponse);
    }

    private void OnMatchmakeResponse(ReturnCode returnCode, OperationResponse operationResponse)
    {
        if (returnCode == ReturnCode.OK)
        {
            // Parameters are decoded only for OK and WriteMessage, the two codes whose ServerIP
            // and SessionId are used.
            var response = DataContract.FromParams<MatchmakeResponse>(operationResponse.Parameters);
            Debug.Log("Matchmake successful: " + response.ServerIP + " - " + response.SessionId);
            GoToGameStateSignal.Dispatch(new GameStateGameSessionData(response.ServerIP, response.SessionId, null, false, null));
            NavigationSignal.Dispatch(NavigableType.NavBar, false);
        }
        else if (returnCode == ReturnCode.WriteMessage)
        {
            // On this path the returned ServerIP and SessionId are used to join a lobby instead of
            // a game session.
            var response = DataContract.FromParams<MatchmakeResponse>(operationResponse.Parameters);
            Debug.Log("Matchmake unsuccessful. Joining Lobby " + response.ServerIP + " - " + response.SessionId);
            NavigationSignal.Dispatch(NavigableType.Lobby, true);
            NavigationSignal.Dispatch(NavigableType.NavBar, false);
            LobbyClient.Connect(response.ServerIP, response.SessionId);
        }
        else if (returnCode == ReturnCode.DontJoinAlreadyInSession)
        {
            // The system message takes an empty argument array.
            HomeServerManager.WriteSystemMessage(LocStrings.MatchmakeFailedDontJoinCurrentGame, new string[]{ });
        }
        else if (returnCode == ReturnCode.GroupBlacklisted)
        {
            var errorDialog = new ErrorDialogData()
            {
                TitleText = LocDataManager.GetString(LocStrings.MainMenuErrorDialogTitle),
                BodyText = LocDataManager.GetString(LocStrings.GroupMatchmakeFailedBlacklisted),
                OkButtonText = LocDataManager.GetString(LocStrings.OK)
            };
            PopupSignal.Dispatch(errorDialog, true);
        }
        else
        {
            Debug.Log("Matchmake failed: " + returnCode);
            // Any code not handled above lands here, and its raw value is shown in the body; for
            // example, code X reads "Failed to matchmake (X)".
            var errorDialog = new ErrorDialogData()
            {
                TitleText = LocDataManager.GetString(LocStrings.GenericError),
                BodyText = string.Format("Failed to matchmake ({0})", returnCode),
                OkButtonText = LocDataManager.GetString(LocStrings.OK),
                Callback = (type) =>
                {
                    // Closing the dialog calls OnQuit on the first LobbyMediator found in the
                    // scene, so one must exist at that moment.
                    UnityEngine.Object.FindObjectOfType<LobbyMediator>().OnQuit(null);
                }
            };
            PopupSignal.Dispatch(errorDialog, true);
        }
        // Release runs after every branch, so the command lives for exactly one response.
        Release();
    }
    #endregion Command Execution
}
