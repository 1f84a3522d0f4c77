// Stand-in server: the home server's custom games. HostGame opens a game session on the game server, with the host's
// game variation and first map, that the host then joins.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public partial class HomeServer
{
	// The game's code (Twitch.DataContracts.HomeServer.OpCode).
	const byte OpHostGame = 53;

	// CustomGameRequest (DataContract): 0 = SessionName, 1 = Creator, 2 = GameVariationId, 3 = Maps, 4 = MinPlayers,
	// 5 = MaxPlayers, 6 = MinLevel, 7 = MaxLevel, 8 = MaxOCR, 9 = InitialPlayerLevel, 10 = SecondsPerRound,
	// 11 = PasswordProtected, 12 = Password, 13 = AllowPowerupSpawns, 14 = AllowWeaponSpawns, 15 = AllowSpectators.
	// The answer CustomGameResponse (0 = SessionId, 1 = ServerIP); ObjectNotFound for a variation or map the game data lacks.
	static void HostGame(ServerPeer peer, Account account, OperationRequest request)
	{
		int variationId = Number(request, 2);
		JToken variation = StandInServers.GameData["GameVariations"].FirstOrDefault(v => (int)v["ID"] == variationId);
		object[] maps = request[3] as object[];
		string map = maps == null ? null : maps.OfType<string>().FirstOrDefault();
		if (variation == null || !StandInServers.GameData["Maps"].Any(m => (string)m["Id"] == map))
		{
			peer.SendResponse(OpHostGame, ReturnNoLobby, new Dictionary<byte, object>(), "No game variation or map for this custom game");
			return;
		}
		int capacity = Math.Min(Math.Max(Number(request, 5), 1), (int)variation["MaxPlayers"]);
		Session game = Sessions.CreateGame(new Session { Variation = variationId, GameType = (string)variation["GameType"], Map = map, Capacity = capacity });
		Console.WriteLine("[home] " + account.Profile.AccountName + " hosts game " + game.Id + " '" + request[0] + "' (variation " + variationId + ", " + map + ")");
		peer.SendResponse(OpHostGame, ReturnOK, new Dictionary<byte, object> { { 0, game.Id }, { 1, StandInServers.Settings.publicAddress } });
	}
}
