// Stand-in server: the home server's answers to joining or spectating a friend's game (the friends list's join button, its
// F3 spectate, -joinfriend): from the game sessions it holds, whether the friend plays in the session named and the round
// there still runs, and for a join whether a seat is free.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode, Twitch.DataContracts.ReturnCode).
	const byte OpJoinFriend = 26, OpSpectateFriend = 44;
	const short ReturnSpectateGameDoesNotExist = 4, ReturnSpectateGameIsClosed = 5;

	// JoinFriendRequest (DataContract): 0 = AccountId, 1 = FriendId, 2 = SessionId, 3 = ServerIp, 4 = OCR.
	static void JoinFriend(ServerPeer peer, Account account, OperationRequest request)
	{
		Session game = FriendsGame(request);
		bool open = game != null && DateTime.UtcNow < game.RoundEnds;
		lock (Sessions.Sync) open = open && game.Players.Count(p => p.Peer != null) < game.Capacity;
		Console.WriteLine("[home] " + account.Profile.AccountName + " joins a friend's game: " + (open ? game.Id.ToString() : "refused"));
		peer.SendResponse(OpJoinFriend, open ? ReturnOK : ReturnObjectNotFound, new Dictionary<byte, object>(), open ? null : "Your friend's game no longer exists");
	}

	// SpectateFriendRequest (DataContract): 0 = AccountId, 1 = FriendId, 2 = SessionId, 3 = ServerIp; answered with
	// SpectateFriendResponse (DataContract: 0 = SessionId, 1 = ServerIp).
	static void SpectateFriend(ServerPeer peer, Account account, OperationRequest request)
	{
		Session game = FriendsGame(request);
		if (game == null) peer.SendResponse(OpSpectateFriend, ReturnSpectateGameDoesNotExist, new Dictionary<byte, object>(), "No such game");
		else if (DateTime.UtcNow >= game.RoundEnds) peer.SendResponse(OpSpectateFriend, ReturnSpectateGameIsClosed, new Dictionary<byte, object>(), "The round is over");
		else peer.SendResponse(OpSpectateFriend, ReturnOK, new Dictionary<byte, object> { { 0, game.Id }, { 1, StandInServers.Settings.publicAddress } });
	}

	// The game session named in the request in which the friend is connected, or null.
	static Session FriendsGame(OperationRequest request)
	{
		Session game = request[2] is Guid id ? Sessions.Game(id) : null;
		Guid friend = request[1] is Guid f ? f : Guid.Empty;
		lock (Sessions.Sync) return game != null && game.Players.Any(p => p.AccountId == friend && p.Peer != null) ? game : null;
	}
}
