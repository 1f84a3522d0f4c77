using Twitch.Client.Shared.Signals;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.Client.Shared.Model;
using Twitch.Client.Signals.PresenceBar;
using Twitch.DataContracts;
using Twitch.Client.Shared.Model.Popup;
using static TwitchClient;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public partial class HomeServerManager
{
	// Reads "[-joinfriend ]<server>/<session id>/<friend account id>", the form GameSession and LobbyClient write.
	public static bool GetParamsFromJoinFriendRichPresenceConnectString(string connectString, out string server, out Guid friendId, out Guid sessionId)
	{
		server = null;
		friendId = Guid.Empty;
		sessionId = Guid.Empty;
		if (string.IsNullOrEmpty(connectString))
		{
			return false;
		}
		// Removes "-joinfriend" wherever it appears, then trims. For example, " -joinfriend
		// abc/G1/G2" splits into abc, G1 and G2.
		string[] parts = connectString.Trim().Replace("-joinfriend", string.Empty).Trim().Split('/');
		// Exactly three parts are required. If only the friend id fails to parse, sessionId keeps
		// its parsed value.
		if (parts.Length != 3 || parts[0].Length == 0 || !Guid.TryParse(parts[1], out sessionId) || !Guid.TryParse(parts[2], out friendId))
		{
			return false;
		}
		server = parts[0];
		return true;
	}
}
