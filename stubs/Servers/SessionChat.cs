// Stand-in servers: chat in a lobby (lobby server) or a round (game server). A line goes to every connected member of the
// session, its sender too, whose client shows it from that echo; a team line only to the sender's team.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public static class SessionChat
{
	// The game's codes (Twitch.DataContracts.GameServer.EventCode, ChatMessageChannel).
	const byte EventChatMessage = 15;
	const byte ChannelTeam = 33;

	// SendChatRequest (DataContract: 0 = Channel, 1 = Message, 2 = RecipientAccountName) from a member of a lobby.
	public static void InLobby(ServerPeer peer, OperationRequest request)
	{
		lock (Sessions.Sync)
			foreach (Session lobby in Sessions.OpenLobbies())
			{
				SessionPlayer me = lobby.Players.FirstOrDefault(p => p.Peer == peer);
				if (me != null) Relay(lobby, me, request);
			}
	}

	// The line as the ChatMessage event (DataContract: 0 = Channel, 1 = Message, 2 = SenderId, 3 = SenderName).
	public static void Relay(Session session, SessionPlayer sender, OperationRequest request)
	{
		string message = request[1] as string;
		if (string.IsNullOrWhiteSpace(message)) return;
		byte channel = System.Convert.ToByte(request[0]);
		var line = new Dictionary<byte, object> { { 0, channel }, { 1, message }, { 2, sender.AccountId }, { 3, sender.Name } };
		lock (Sessions.Sync)
			foreach (SessionPlayer p in session.Players)
				if (p.Peer != null && (channel != ChannelTeam || p.Team == sender.Team)) p.Peer.SendEvent(EventChatMessage, line);
	}
}
