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
	public partial class JoinFriendGameCommand
	{
		/// <summary>
		/// OK goes to the friend's game session; any other answer shows why in HOME chat and an error popup. Every
		/// answer allows joining again and ends with Release.
		/// </summary>
		private void HandleJoinFriendResponse(ReturnCode retCode, OperationResponse opResponse)
		{
			if (retCode == ReturnCode.OK)
			{
				GoToGameStateSignal.Dispatch(new GameStateGameSessionData(FriendData.serverIp, FriendData.serverSessionId));
			}
			else
			{
				IncomingMessageSignal.Dispatch(ChatMessageChannel.HOME, LocDataManager.GetString(LocStrings.UnableToJoinFriendsGameNoLongerExists), null);
				PopupSignal.Dispatch(new ErrorDialogData
				{
					TitleText = LocDataManager.GetString(LocStrings.ErrorDialogTitle),
					BodyText = LocDataManager.GetString(LocStrings.UnableToJoinFriendsGameNoLongerExists),
					OkButtonText = LocDataManager.GetString(LocStrings.PopupOkay)
				}, true);
			}
			CanJoinFriend = true;
			Release();
		}
	}
}
