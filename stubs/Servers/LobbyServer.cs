// Stand-in server: the lobby server (Photon) that matchmaking sends the player to. It lets the player join the lobby,
// tells each member who is there, counts down and hands the members over to a game session on the game server.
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
	// and for the newcomer to the others. The first player's join starts the countdown.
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
			peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object> { { 0, (byte)0 }, { 1, lobby.Id } });
			foreach (SessionPlayer p in lobby.Players) peer.SendEvent(GameEvents.LobbyJoin, JoinEvent(p));
			lobby.Broadcast(GameEvents.LobbyJoin, JoinEvent(me), me);
			start = !lobby.Started;
			lobby.Started = true;
		}
		if (start) _ = Task.Run(() => Countdown(lobby));
	}

	static Dictionary<byte, object> JoinEvent(SessionPlayer p)
	{
		return new Dictionary<byte, object> { { 0, p.Id }, { 1, p.AccountId }, { 2, p.Name }, { 3, p.SteamId.ToString() }, { 4, p.Team } };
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

	// The map is chosen (LobbyMapPollEnded: 0 = MapId), the match starts after the settings' countdown (LobbyExitToGame:
	// 0 = CountdownTime), then every connected member changes to the new game session (ChangeSession: 0 = SessionId,
	// 1 = ServerIp, 2 = IsTournamentMatch).
	static async Task Countdown(Session lobby)
	{
		await Task.Delay(500);
		float seconds = StandInServers.Settings.lobbyCountdown;
		lock (Sessions.Sync)
		{
			lobby.Broadcast(GameEvents.LobbyMapPollEnded, new Dictionary<byte, object> { { 0, lobby.Map } });
			lobby.Broadcast(GameEvents.LobbyExitToGame, new Dictionary<byte, object> { { 0, seconds } });
		}
		await Task.Delay(TimeSpan.FromSeconds(seconds));
		lock (Sessions.Sync)
		{
			Session game = Sessions.CreateGame(lobby);
			foreach (SessionPlayer p in lobby.Players.Where(p => p.Account == null)) game.Players.Add(new SessionPlayer { Id = game.NextPlayerId++, AccountId = p.AccountId, Name = p.Name });
			Console.WriteLine("[lobby] " + lobby.Id + " starts game " + game.Id);
			lobby.Broadcast(GameEvents.ChangeSession, new Dictionary<byte, object> { { 0, game.Id }, { 1, StandInServers.Settings.publicAddress }, { 2, false } });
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
