// Stand-in server: the home server's matchmaking, which sends the player to an open lobby on the lobby server.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode, ReturnCode).
	const byte OpMatchmake = 29;
	const short ReturnWriteMessage = 7, ReturnNoLobby = 3;

	// MatchmakeRequest (DataContract): 0 = GameType, 1 = GameTypeFilterEnabled, 2 = GameVariationId, 3 = GameVariationFilterEnabled,
	// 4 = Map, 5 = MapFilterEnabled, 6 = IsCustom, 7 = IsSpectator. The answer WriteMessage means "join this lobby":
	// MatchmakeResponse (0 = SessionId, 1 = ServerIP).
	static void Matchmake(ServerPeer peer, Account account, OperationRequest request)
	{
		Session lobby = Sessions.FindOrCreateLobby(Number(request, 0), Flag(request, 1), Number(request, 2), Flag(request, 3), request[4] as string, Flag(request, 5));
		if (lobby == null)
		{
			peer.SendResponse(OpMatchmake, ReturnNoLobby, new Dictionary<byte, object>(), "No game variation or map for these filters");
			return;
		}
		Console.WriteLine("[home] " + account.Profile.AccountName + " matchmade into lobby " + lobby.Id + " (variation " + lobby.Variation + ", " + lobby.Map + ")");
		peer.SendResponse(OpMatchmake, ReturnWriteMessage, new Dictionary<byte, object> { { 0, lobby.Id }, { 1, StandInServers.Settings.publicAddress } });
	}

	static int Number(OperationRequest request, byte key)
	{
		object v;
		return request.Parameters.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : 0;
	}

	static bool Flag(OperationRequest request, byte key)
	{
		object v;
		return request.Parameters.TryGetValue(key, out v) && v is bool && (bool)v;
	}
}
