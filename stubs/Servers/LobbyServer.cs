// Stand-in server: the lobby server (Photon) that matchmaking sends the player to. It lets the player join the lobby,
// tells each member who is there (in teams, for a team variation), runs a map vote among the variation's maps, counts
// down and hands the members over to a game session on the game server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ExitGames.Client.Photon;

public class LobbyServer : PhotonServer
{
	public LobbyServer(IPAddress address, int port) : base(address, port, "lobby", GameEvents.OpAuthenticate) { }

	protected override void OnRequest(ServerPeer peer, Account account, OperationRequest request)
	{
		switch (request.OperationCode)
		{
			case GameEvents.OpJoinSession: Join(peer, account, request); break;
			case GameEvents.OpSessionInfo: Info(peer, request); break;
			case GameEvents.OpLobbyMapVote: Vote(peer, request); break;
			case GameEvents.OpSendCommand:
				// SendCommandRequest (0 = Id, 1 = Command): the stand-in knows no lobby commands.
				peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object> { { 0, request[0] }, { 1, false } });
				break;
			case GameEvents.OpSendChat: SessionChat.InLobby(peer, request); break;
			default: Console.WriteLine("[lobby] op " + request.OperationCode + " not handled by the stand-in"); break;
		}
	}

	// JoinSessionRequest (0 = SessionId, 1 = Mode) -> JoinLobbyResponse (0 = Code, 1 = SessionId), then a LobbyJoin
	// (PeerJoinedLobby: 0 = PlayerId, 1 = AccountId, 2 = AccountName, 3 = SteamId, 4 = Team) for each member to the newcomer
	// and for the newcomer to the others; in a team variation each member's team (LobbyTeamAssignment: 0 = Id, 1 = AccountId,
	// 2 = AccountName, 3 = Team) likewise. The first player's join starts the map vote and the countdown.
	static void Join(ServerPeer peer, Account account, OperationRequest request)
	{
		Session lobby = Sessions.Lobby((Guid)request[0]);
		if (lobby == null)
		{
			peer.SendResponse(request.OperationCode, 1, new Dictionary<byte, object>(), "No such lobby");
			return;
		}
		bool start;
		lock (Sessions.Sync)
		{
			SessionPlayer me = lobby.Member(account, peer);
			bool teams = lobby.GameType != "DM";
			if (teams) foreach (SessionPlayer p in lobby.Players.Where(p => p.Team == 0))
				p.Team = (byte)(lobby.Players.Count(o => o.Team == 1) <= lobby.Players.Count(o => o.Team == 2) ? 1 : 2);
			peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object> { { 0, (byte)0 }, { 1, lobby.Id } });
			foreach (SessionPlayer p in lobby.Players) peer.SendEvent(GameEvents.LobbyJoin, JoinEvent(p));
			lobby.Broadcast(GameEvents.LobbyJoin, JoinEvent(me), me);
			if (teams)
			{
				foreach (SessionPlayer p in lobby.Players) peer.SendEvent(GameEvents.LobbyTeamAssignment, TeamEvent(p));
				lobby.Broadcast(GameEvents.LobbyTeamAssignment, TeamEvent(me), me);
			}
			start = !lobby.Started;
			lobby.Started = true;
		}
		if (start) _ = Task.Run(() => Countdown(lobby));
	}

	static Dictionary<byte, object> JoinEvent(SessionPlayer p)
	{
		return new Dictionary<byte, object> { { 0, p.Id }, { 1, p.AccountId }, { 2, p.Name }, { 3, p.SteamId.ToString() }, { 4, p.Team } };
	}

	static Dictionary<byte, object> TeamEvent(SessionPlayer p)
	{
		return new Dictionary<byte, object> { { 0, p.Id }, { 1, p.AccountId }, { 2, p.Name }, { 3, p.Team } };
	}

	// SessionInfoRequest (0 = SessionId) -> LobbyInfoResponse (compact: SessionId, Map, GameVariation, Capacity, Players).
	static void Info(ServerPeer peer, OperationRequest request)
	{
		Session lobby = Sessions.Lobby((Guid)request[0]);
		if (lobby == null)
		{
			peer.SendResponse(request.OperationCode, 1, new Dictionary<byte, object>(), "No such lobby");
			return;
		}
		object[] info;
		lock (Sessions.Sync) info = new object[] { lobby.Id, lobby.Map, lobby.Variation, lobby.Capacity, lobby.Players.Select(p => (object)p.AccountId).ToArray() };
		peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object> { { 0, info } });
	}

	// The map vote (LobbyMapPollStarted, compact: Candidates, Duration) among the lobby's map and the variation's other
	// matchmaking maps (four at most) stays open for the settings' mapVoteSeconds; the map with the most votes, the lobby's
	// own on a tie, is chosen (LobbyMapPollEnded: 0 = MapId). The match starts after the settings' countdown
	// (LobbyExitToGame: 0 = CountdownTime), then every connected member changes to the new game session (ChangeSession:
	// 0 = SessionId, 1 = ServerIp, 2 = IsTournamentMatch).
	static async Task Countdown(Session lobby)
	{
		await Task.Delay(500);
		float vote = StandInServers.Settings.mapVoteSeconds;
		if (vote > 0)
		{
			lock (Sessions.Sync)
			{
				lobby.MapCandidates = new[] { lobby.Map }.Concat(StandInServers.GameData["Maps"].Where(m => ((bool?)m["AvailableForMatchmaking"] ?? true)
					&& ((bool?)m["Supports" + lobby.GameType] ?? true)).Select(m => (string)m["Id"])).Distinct().Take(4).ToList();
				lobby.Broadcast(GameEvents.LobbyMapPollStarted, new Dictionary<byte, object> { { 0, new object[] { lobby.MapCandidates.ToArray<object>(), vote } } });
			}
			await Task.Delay(TimeSpan.FromSeconds(vote));
		}
		float seconds = StandInServers.Settings.lobbyCountdown;
		lock (Sessions.Sync)
		{
			if (lobby.MapCandidates != null)
			{
				lobby.Map = lobby.MapCandidates.OrderByDescending(m => lobby.MapVotes.Values.Count(v => v == m)).First();
				lobby.MapCandidates = null;
			}
			lobby.Broadcast(GameEvents.LobbyMapPollEnded, new Dictionary<byte, object> { { 0, lobby.Map } });
			lobby.Broadcast(GameEvents.LobbyExitToGame, new Dictionary<byte, object> { { 0, seconds } });
		}
		await Task.Delay(TimeSpan.FromSeconds(seconds));
		lock (Sessions.Sync)
		{
			Session game = Sessions.CreateGame(lobby);
			// The members go over with their teams; a player's connection is set when it joins.
			foreach (SessionPlayer p in lobby.Players) game.Players.Add(new SessionPlayer { Id = game.NextPlayerId++, AccountId = p.AccountId, Name = p.Name, SteamId = p.SteamId, Team = p.Team, Account = p.Account });
			Console.WriteLine("[lobby] " + lobby.Id + " starts game " + game.Id);
			lobby.Broadcast(GameEvents.ChangeSession, new Dictionary<byte, object> { { 0, game.Id }, { 1, StandInServers.Settings.publicAddress }, { 2, false } });
		}
	}

	// MapVoteRequest (0 = MapId): a member's vote for a map of the open vote, told to every member (LobbyMapVote: 0 = AccountId,
	// 1 = MapId); a member votes once.
	static void Vote(ServerPeer peer, OperationRequest request)
	{
		string map = request[0] as string;
		lock (Sessions.Sync)
		{
			Session lobby = Sessions.OpenLobbies().FirstOrDefault(l => l.Players.Any(p => p.Peer == peer));
			SessionPlayer me = lobby == null ? null : lobby.Players.First(p => p.Peer == peer);
			bool counted = lobby != null && lobby.MapCandidates != null && lobby.MapCandidates.Contains(map) && !lobby.MapVotes.ContainsKey(me.Id);
			peer.SendResponse(request.OperationCode, (short)(counted ? 0 : 3), new Dictionary<byte, object>());
			if (!counted) return;
			lobby.MapVotes[me.Id] = map;
			lobby.Broadcast(GameEvents.LobbyMapVote, new Dictionary<byte, object> { { 0, me.AccountId }, { 1, map } });
		}
	}

	// A member that leaves before the hand-over is gone from the lobby (LobbyExit, PeerLeftLobby: 0 = PlayerId, 1 = AccountId).
	protected override void OnClosed(ServerPeer peer)
	{
		Account account = peer.UserData as Account;
		if (account == null) return;
		lock (Sessions.Sync)
		{
			foreach (Session lobby in Sessions.OpenLobbies())
			{
				SessionPlayer me = lobby.Players.FirstOrDefault(p => p.Peer == peer);
				if (me == null) continue;
				lobby.Players.Remove(me);
				lobby.Broadcast(GameEvents.LobbyExit, new Dictionary<byte, object> { { 0, me.Id }, { 1, me.AccountId } });
			}
		}
	}
}
