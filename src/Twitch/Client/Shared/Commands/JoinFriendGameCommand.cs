/*
 * Starts joining a friend's game through the home server. Execute ignores an empty friend id and
 * then uses the static CanJoinFriend flag so that only one join runs at a time. It takes the
 * server address and session from FriendData. When either is missing, it checks the friends list
 * to decide whether the player is already with the friend or which error to show. With a complete
 * address, it sends a JoinFriendRequest whose reply goes to HandleJoinFriendResponse, leaving
 * CanJoinFriend false and the command retained for that handler.
 */
using System;
using System.Linq;
using ExitGames.Client.Photon;
using Twitch.Client.Signals.PresenceBar;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Model.Popup;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using static Twitch.DataContracts.HomeServer.FriendsList;
using strange.extensions.command.impl;
using UnityEngine;

namespace Twitch.Client.Shared.Commands
{
    public partial class JoinFriendGameCommand : Command
    {
        /// <summary>
        /// The flag is static, so all instances share it. Every early exit after it is cleared sets
        /// it back to true before Release.
        /// </summary>
        public static bool CanJoinFriend = true;

        [Inject]
        public JoinFriendSignalStruct FriendData { get; set; }

        [Inject]
        public HomeServerManager HomeServerManager { get; set; }

        [Inject]
        public LobbyClient LobbyClient { get; set; }

        [Inject]
        public NavigationSignal NavigationSignal { get; set; }

        [Inject]
        public IncomingMessageSignal IncomingMessageSignal { get; set; }

        [Inject]
        public UpdateFriendsListSignal UpdateFriendsListSignal { get; set; }

        [Inject]
        public GoToGameStateSignal GoToGameStateSignal { get; set; }

        [Inject]
        public PopupSignal PopupSignal { get; set; }

        public override void Execute()
        {
            // This check runs before Retain, so an empty id returns without retaining the command
            // or touching the flag.
            if (FriendData.friendAccountId == Guid.Empty)
            {
                Debug.LogWarning("JoinFriendGameCommand called but no friend account id specified");
                return;
            }

            Retain();

            if (!CanJoinFriend)
            {
                Debug.LogError("Unable to join friend at this moment (probably another request pending or game state switching)");
                Release();
                return;
            }

            // The flag is cleared before any lookup. Each return below that gives up restores it
            // to true.
            CanJoinFriend = false;
			
			string serverIp = FriendData.serverIp;
			Guid serverSessionId = FriendData.serverSessionId;
			LocStrings? friendErrorMessage = null;
			// This lookup never fills serverIp or serverSessionId. Its only effects are the silent
			// return below or the choice of error text.
			if (string.IsNullOrEmpty(serverIp) || serverSessionId == Guid.Empty)
			{
				var friend = ProfileManager.FriendsList.Friends.FirstOrDefault(f => f.Key == FriendData.friendAccountId);
				if (friend.Value != null)
				{
					if (friend.Value.InGame || friend.Value.InLobby)
					{
                        // this is a specific error condition, yeah it kinda sucks but it doesn't seem like we
                        // need more complexity here if we want to make sure they are both still in the same place
                        if ((LobbyClient.Active() && LobbyClient.AlreadyInLobby(friend.Value.GameSessionId)) ||
                            (GameSession.Instance != null && GameSession.Instance.SessionID == friend.Value.GameSessionId))
                        {
                            CanJoinFriend = true;
                            Release();
                            return;
                        }
					}
					else
					{
						// A known friend who is in neither a game nor a lobby gets this specific
						// message. An unknown friend, or one in game somewhere else, gets the
						// generic message.
						friendErrorMessage = LocStrings.YourFriendIsNotInGame;
					}
				}
			}

            // This is the same condition as above and is still true whenever that branch ran
            // without returning, so any incomplete address ends in a popup.
            if (string.IsNullOrEmpty(serverIp) || serverSessionId == Guid.Empty)
            {
                PopupSignal.Dispatch(new ErrorDialogData
                {
                    TitleText = LocDataManager.GetString(LocStrings.ErrorDialogTitle),
                    BodyText = LocDataManager.GetString(friendErrorMessage.HasValue ? friendErrorMessage.Value : LocStrings.UnableToJoinFriendsGameNoLongerExists),
                    OkButtonText = LocDataManager.GetString(LocStrings.PopupOkay)
                }, true);
                Debug.LogWarning("Could not find friend!");
                CanJoinFriend = true;
                Release();
                return;
            }
			
            var data = new JoinFriendRequest();
            data.AccountId = ProfileManager.Profile.AccountId;
            data.ServerIp = serverIp;
            data.SessionId = serverSessionId;
            data.FriendId = FriendData.friendAccountId;
            // Besides the ids, the request carries the player's current rank.
            data.OCR = ProfileManager.Profile.Rank.CurrentRank;
            HomeServerManager.CallOpRequest(OpCode.JoinFriendRequest, data, HandleJoinFriendResponse);

        }

    }
}
