/*
 * Asks the home server to let the player spectate a friend's game and acts on the reply. Execute
 * retains the command and sends a request built from the player's account id and the friend's
 * account, server address and session. HandleSpectateResponse either moves the client into the
 * returned game session or reports the failure, both as a home-channel chat message and as an
 * error popup. In every case it then releases the command.
 */
using ExitGames.Client.Photon;
using Twitch.Client.Shared;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Model.Popup;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using strange.extensions.command.impl;

namespace Twitch.Client.Commands
{
    public class SpectateCommand : Command
    {
        [Inject]
        public JoinFriendSignalStruct FriendData { get; set; }

        [Inject]
        public HomeServerManager HomeServerManager { get; set; }

        [Inject]
        public IncomingMessageSignal IncomingMessageSignal { get; set; }

        [Inject]
        public GoToGameStateSignal GoToGameStateSignal { get; set; }

        [Inject]
        public PopupSignal PopupSignal { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive until HandleSpectateResponse calls Release.
            Retain();

            var data = new SpectateFriendRequest();
            data.AccountId = ProfileManager.Profile.AccountId;
            data.FriendId = FriendData.friendAccountId;
            data.ServerIp = FriendData.serverIp;
            data.SessionId = FriendData.serverSessionId;

            // The reply arrives asynchronously in HandleSpectateResponse, and the command stays
            // retained until then.
            HomeServerManager.CallOpRequest(OpCode.SpectateFriendRequest, data, HandleSpectateResponse);
        }

        private void HandleSpectateResponse(ReturnCode retCode, OperationResponse opResponse)
        {
            switch (retCode)
            {
                case ReturnCode.OK:
                    {
                        // On success, the server address and session come from the response, not
                        // from the values sent in the request.
                        var response = DataContract.FromParams<SpectateFriendResponse>(opResponse.Parameters);
                        GoToGameStateSignal.Dispatch(new GameStateGameSessionData(response.ServerIp, response.SessionId, null, true));
                        break;
                    }
                // Each failure posts the same localized text twice: once to the home chat channel
                // and once in an error popup.
                case ReturnCode.SpectateGameDoesNotExist:
                    IncomingMessageSignal.Dispatch(ChatMessageChannel.HOME, LocDataManager.GetString(LocStrings.SpectateGameDoesNotExist), null);
                    PopupSignal.Dispatch(new ErrorDialogData
                    {
                        TitleText = LocDataManager.GetString(LocStrings.ErrorDialogTitle),
                        BodyText = LocDataManager.GetString(LocStrings.SpectateGameDoesNotExist),
                        OkButtonText = LocDataManager.GetString(LocStrings.PopupOkay)
                    }, true);
                    break;

                case ReturnCode.SpectateGameIsClosed:
                    IncomingMessageSignal.Dispatch(ChatMessageChannel.HOME, LocDataManager.GetString(LocStrings.SpectateGameIsClosed), null);
                    PopupSignal.Dispatch(new ErrorDialogData
                    {
                        TitleText = LocDataManager.GetString(LocStrings.ErrorDialogTitle),
                        BodyText = LocDataManager.GetString(LocStrings.SpectateGameIsClosed),
                        OkButtonText = LocDataManager.GetString(LocStrings.PopupOkay)
                    }, true);
                    break;

                case ReturnCode.SpectateIsFull:
                    IncomingMessageSignal.Dispatch(ChatMessageChannel.HOME, LocDataManager.GetString(LocStrings.SpectateGameIsFull), null);
                    PopupSignal.Dispatch(new ErrorDialogData
                    {
                        TitleText = LocDataManager.GetString(LocStrings.ErrorDialogTitle),
                        BodyText = LocDataManager.GetString(LocStrings.SpectateGameIsFull),
                        OkButtonText = LocDataManager.GetString(LocStrings.PopupOkay)
                    }, true);
                    break;

                // Any other return code, including ones not listed here, falls back to the generic
                // "game no longer exists" message.
                default:
					IncomingMessageSignal.Dispatch(ChatMessageChannel.HOME, LocDataManager.GetString(LocStrings.UnableToJoinFriendsGameNoLongerExists), null);
                    PopupSignal.Dispatch(new ErrorDialogData
                    {
                        TitleText = LocDataManager.GetString(LocStrings.ErrorDialogTitle),
                        BodyText = LocDataManager.GetString(LocStrings.UnableToJoinFriendsGameNoLongerExists),
                        OkButtonText = LocDataManager.GetString(LocStrings.PopupOkay)
                    }, true);
                    break;
            }
            // Every branch breaks to here, so the command always ends once a response arrives.
            Release();
        }
    }
}
