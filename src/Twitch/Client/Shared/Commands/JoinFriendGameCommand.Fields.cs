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
		public Action<ReturnCode, OperationResponse> HandleJoinFriendResponse;
	}
}
