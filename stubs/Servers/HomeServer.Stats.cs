// Stand-in server: the home server's GetStats, answered with the stats the account's profile holds.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's code (Twitch.DataContracts.HomeServer.OpCode) and PlayerProfile's Stats member, in declaration order.
	const byte OpGetStats = 23;
	const int ProfileStats = 7;

	// No request body. GetStatsResponse (CompactDataContract): parameter 0 = { Stats }.
	static void GetStats(ServerPeer peer, Account account, OperationRequest request)
	{
		peer.SendResponse(OpGetStats, ReturnOK, new Dictionary<byte, object> { { 0, new object[] { StandInServers.ProfileWire(account)[ProfileStats] } } });
	}
}
