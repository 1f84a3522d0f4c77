// Stand-in server: the home server tells its signed-in players that it stops, in a chat message on the SystemToAll
// channel (which the game shows as an alert), before it closes their connections.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's Twitch.DataContracts.ChatMessageChannel.SystemToAll.
	const byte ChannelSystemToAll = 31;

	// ChatMessage event (DataContract): 0 = Channel, 1 = Message, 2 = SenderId, 3 = SenderName.
	protected override void OnStopping(ServerPeer peer)
	{
		if (peer.UserData is Account)
			peer.SendEvent(EventChat, new Dictionary<byte, object> { { 0, ChannelSystemToAll }, { 1, "The server is shutting down." }, { 2, Guid.Empty }, { 3, "" } });
	}
}
