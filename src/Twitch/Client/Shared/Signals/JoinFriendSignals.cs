/*
 * Declares a signal whose payload names a friend account and, optionally, a server address and
 * session id.
 */
using strange.extensions.signal.impl;
using System;
namespace Twitch.Client.Shared.Signals
{
	public class JoinFriendSignalStruct
	{
		public Guid friendAccountId;

		public string serverIp;

		public Guid serverSessionId;

		/// <summary>
		/// Friend-only form: serverIp stays null and serverSessionId is Guid.Empty.
		/// </summary>
		public JoinFriendSignalStruct(Guid friendAccountId)
		{
			this.friendAccountId = friendAccountId;
			serverIp = null;
			serverSessionId = Guid.Empty;
		}

		public JoinFriendSignalStruct(Guid friendAccountId, string serverIp, Guid serverSessionId)
		{
			this.friendAccountId = friendAccountId;
			this.serverIp = serverIp;
			this.serverSessionId = serverSessionId;
		}
	}
	public class JoinFriendGameSignal : Signal<JoinFriendSignalStruct>
	{
	}
}
