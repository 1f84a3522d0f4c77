// Stand-in servers: the lobbies and game sessions that matchmaking hands out (home server), the lobby server runs and the
// game server plays, and the Photon listener that the home, lobby and game servers share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public class SessionPlayer
{
	public int Id;
	public Guid AccountId;
	public string Name;
	public ulong SteamId;
	public byte Team;
	public Account Account;     // null for a stand-in filler player
	public ServerPeer Peer;     // its connection to the lobby or game server; null for a filler
	public bool Created;        // its player is created in the game server's round
	public int Kills, Deaths;   // in the game server's round
}

public class Session
{
	public Guid Id = Guid.NewGuid();
	public int Variation;
	public string GameType;
	public string Map;
	public int Capacity;
	public bool Started;
	public DateTime RoundEnds;
	public int NextPlayerId = 1;
	public readonly List<SessionPlayer> Players = new List<SessionPlayer>();
	public readonly List<SessionPlayer> Spectators = new List<SessionPlayer>();   // the game session's spectators
	public List<string> MapCandidates;   // the lobby's open map vote, null when none is open
	public readonly Dictionary<int, string> MapVotes = new Dictionary<int, string>();   // member id -> voted map

	// The account's member (or spectator) of this session (added when it is new), now on this connection.
	public SessionPlayer Member(Account account, ServerPeer peer, bool spectator = false)
	{
		List<SessionPlayer> seats = spectator ? Spectators : Players;
		SessionPlayer me = seats.FirstOrDefault(p => p.AccountId == account.Profile.AccountId);
		if (me == null)
		{
			me = new SessionPlayer { Id = NextPlayerId++, AccountId = account.Profile.AccountId, Name = account.Profile.AccountName, SteamId = account.Profile.SteamId, Account = account };
			seats.Add(me);
		}
		me.Peer = peer;
		return me;
	}

	public void Broadcast(byte eventCode, Dictionary<byte, object> parameters, SessionPlayer except = null)
	{
		foreach (SessionPlayer p in Players.Concat(Spectators))
			if (p.Peer != null && p != except) p.Peer.SendEvent(eventCode, parameters);
	}
}

public static class Sessions
{
	public static readonly object Sync = new object();
	static readonly Dictionary<Guid, Session> lobbies = new Dictionary<Guid, Session>();
	static readonly Dictionary<Guid, Session> games = new Dictionary<Guid, Session>();
	// The game's GameTypes names by number (Twitch.GameTypes), as the matchmaking request sends them.
	public static readonly string[] GameTypeNames = { "NONE", "DM", "TDM", "CTF", "CaptureControl" };

	public static void Clear()
	{
		lock (Sync) { lobbies.Clear(); games.Clear(); }
	}

	// An open lobby for the request's filters (variation, else game type, else any matchmaking variation) and map,
	// or a new one with the stand-in filler players of the settings. Null when the game data has no such variation.
	public static Session FindOrCreateLobby(int gameType, bool typeFilter, int variation, bool variationFilter, string map, bool mapFilter)
	{
		JObject data = StandInServers.GameData;
		IEnumerable<JToken> candidates = ((JArray)data["GameVariations"]).Where(v => (bool?)v["AllowMatchmaking"] ?? true);
		if (variationFilter) candidates = ((JArray)data["GameVariations"]).Where(v => (int)v["ID"] == variation);
		else if (typeFilter)
		{
			string name = gameType >= 0 && gameType < GameTypeNames.Length ? GameTypeNames[gameType] : null;
			JToken def = data["GameTypeDefinitions"].FirstOrDefault(t => (string)t["GameType"] == name);
			candidates = def == null ? Enumerable.Empty<JToken>() : candidates.Where(v => (int)v["ID"] == (int)def["DefaultVariation"]);
		}
		JToken chosen = candidates.FirstOrDefault();
		if (chosen == null) return null;
		string type = (string)chosen["GameType"];
		JToken mapDef = data["Maps"].FirstOrDefault(m => mapFilter ? (string)m["Id"] == map
			: ((bool?)m["AvailableForMatchmaking"] ?? true) && ((bool?)m["Supports" + type] ?? true));
		if (mapDef == null) return null;
		lock (Sync)
		{
			Session lobby = lobbies.Values.FirstOrDefault(l => l.Variation == (int)chosen["ID"] && l.Map == (string)mapDef["Id"] && l.Players.Count < l.Capacity);
			if (lobby != null) return lobby;
			lobby = new Session { Variation = (int)chosen["ID"], GameType = type, Map = (string)mapDef["Id"], Capacity = (int)chosen["MaxPlayers"] };
			for (int i = 1; i <= StandInServers.Settings.lobbyFillers; i++)
				lobby.Players.Add(new SessionPlayer { Id = lobby.NextPlayerId++, AccountId = Guid.NewGuid(), Name = "Filler" + i });
			lobbies[lobby.Id] = lobby;
			return lobby;
		}
	}

	public static Session Lobby(Guid id)
	{
		lock (Sync) { Session s; return lobbies.TryGetValue(id, out s) ? s : null; }
	}

	public static List<Session> OpenLobbies()
	{
		lock (Sync) return lobbies.Values.ToList();
	}

	public static Session Game(Guid id)
	{
		lock (Sync) { Session s; return games.TryGetValue(id, out s) ? s : null; }
	}

	// The game session that a started lobby (or a hosted custom game's description) hands its players over to: same
	// variation and map, the players to come.
	public static Session CreateGame(Session lobby)
	{
		lock (Sync)
		{
			Session game = new Session { Variation = lobby.Variation, GameType = lobby.GameType, Map = lobby.Map, Capacity = lobby.Capacity };
			games[game.Id] = game;
			lobbies.Remove(lobby.Id);
			return game;
		}
	}

	// The game's wire form of a Guid (Twitch custom type 'G'), registered once for all servers.
	public static void RegisterTypes()
	{
		ServerPeer.CustomTypes.TryRegister(typeof(Guid), (byte)'G', o => ((Guid)o).ToByteArray(), b => new Guid(b));
	}
}

// A Photon server on one loopback port: a ServerPeer per connection, its requests handed on (the sign-in operation to
// Authenticate, the others to OnRequest once signed in) and its end to OnClosed.
public abstract class PhotonServer
{
	readonly TcpListener listener;
	readonly List<ServerPeer> peers = new List<ServerPeer>();
	readonly string name;
	readonly byte authenticateOp;

	public int Port { get; private set; }

	protected PhotonServer(IPAddress address, int port, string name, byte authenticateOp)
	{
		this.name = name;
		this.authenticateOp = authenticateOp;
		Sessions.RegisterTypes();
		listener = new TcpListener(address, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task.Run(AcceptLoop);
	}

	public void Stop()
	{
		listener.Stop();
		lock (peers) foreach (ServerPeer p in peers.ToArray()) { OnStopping(p); p.Dispose(); }
	}

	// Before a connection closes because the server stops.
	protected virtual void OnStopping(ServerPeer peer) { }

	async Task AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			ServerPeer peer = new ServerPeer(client);
			lock (peers) peers.Add(peer);
			_ = Task.Run(() =>
			{
				peer.Run(Guarded);
				lock (peers) peers.Remove(peer);
				OnClosed(peer);
			});
		}
	}

	void Guarded(ServerPeer peer, OperationRequest request)
	{
		try { Dispatch(peer, request); }
		catch (Exception e) { Console.WriteLine("[" + GetType().Name + "] op " + request.OperationCode + " failed: " + e); }
	}

	// Every request is logged; one that is not the sign-in needs a signed-in account, else the connection is dropped.
	void Dispatch(ServerPeer peer, OperationRequest request)
	{
		Account account = AccountOf(peer);
		Console.WriteLine("[" + name + "] op " + request.OperationCode + (account == null ? "" : " from " + account.Profile.AccountName));
		if (request.OperationCode == authenticateOp) Authenticate(peer, request);
		else if (account == null) peer.Disconnect(StatusCode.DisconnectByServerLogic);
		else OnRequest(peer, account, request);
	}

	protected virtual Account AccountOf(ServerPeer peer)
	{
		return peer.UserData as Account;
	}

	protected abstract void OnRequest(ServerPeer peer, Account account, OperationRequest request);

	protected virtual void OnClosed(ServerPeer peer) { }

	// Authenticate (AuthenticateRequest: 0 = AccountID, 1 = Token, 2 = HomeServerIP) with the web service's session token;
	// answers AuthenticateResponse (0 = HostName, 1 = Region). A refused token is dropped with the reason.
	protected virtual void Authenticate(ServerPeer peer, OperationRequest request)
	{
		Account account = StandInServers.FindByToken(request[1] as string);
		if (account == null)
		{
			peer.SendEvent(GameEvents.ClientHostPreDisconnect, new Dictionary<byte, object> { { 0, (byte)1 }, { 1, "Invalid session token" } });
			peer.Disconnect(StatusCode.DisconnectByServerLogic);
			return;
		}
		peer.UserData = account;
		ServerSettings.RegionEntry region = StandInServers.Settings.regions.FirstOrDefault();
		peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object> { { 0, region == null ? "local" : region.HostName }, { 1, region == null ? 0 : region.ServerRegion } });
	}
}

// The game's codes for the lobby and game servers (Twitch.DataContracts.GameServer.OpCode / EventCode).
public static class GameEvents
{
	public const byte OpAuthenticate = 1, OpJoinSession = 2, OpSessionInfo = 3, OpLobbyMapVote = 7, OpAccountNameChanged = 9, OpSendChat = 10,
		OpSendCommand = 11, OpSendClientPlayerActions = 13, OpSendClientPlayerState = 14, OpCreatePlayer = 16;
	public const byte ChangeSession = 14, ClientHostPreDisconnect = 20, LobbyExit = 65, LobbyExitToGame = 66, LobbyJoin = 67,
		LobbyMapPollEnded = 68, LobbyMapPollStarted = 69, LobbyMapVote = 70, LobbyTeamAssignment = 71, ReceiveChat = 97;
}
