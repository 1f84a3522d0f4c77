// Stand-in server: a plain game server (Photon) for the sessions that lobbies hand over. It reserves and describes the
// session, lets the player join (or a spectator, in the settings' spectator seats), creates the player and shows it the
// session's filler and other players, passes what a player sends on to the others as the remote player's events, has a
// filler kill the player once (after the settings' killSeconds) and respawns it on request, runs the round timer and ends
// the round (the scores, the round award, RoundState Ending then Shutdown). No game simulation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public class GameServer : PhotonServer
{
	const byte OpReserveSession = 17, OpMovingPlatformTrigger = 15, OpFireWeapon = 18;
	const byte EventPeerJoinedSession = 81, EventRoundState = 108, EventPeerLeftSession = 82, EventRoundAwardData = 105, EventSessionScoreUpdate = 115,
		EventCreateRemotePlayer = 28, EventPlayerKilled = 86, EventUpdatePlayerActions = 128, EventRemoveRemotePlayer = 102,
		EventUpdateRemotePlayerActions = 129, EventUpdateRemotePlayerState = 130, EventWorldShotFired = 138, EventMovingPlatformTrigger = 76,
		EventAccountNameChanged = 1;
	// ServerToLocalPlayer.ActionCodes Killed and Respawn; ClientPlayerToServer.ActionCodes PingUpdate, ChangeWeaponLoadout,
	// ChangeWeapon and Respawn; ServerToRemotePlayer.ActionCodes PingUpdate, Killed, Respawn, ChangeWeapon, ChangeWeaponLoadout.
	const byte ActionKilled = 5, ActionRespawned = 6, ClientActionPing = 0, ClientActionChangeWeaponLoadout = 1, ClientActionChangeWeapon = 2,
		ClientActionRespawn = 3, RemoteActionPing = 0, RemoteActionKilled = 4, RemoteActionRespawn = 5, RemoteActionChangeWeapon = 6,
		RemoteActionChangeWeaponLoadout = 8;
	const byte ModeSpectator = 1;   // SessionJoinMode.Spectator
	// RoundState.StateEnum: Playing, Ending and Shutdown.
	const byte StatePlaying = 4, StateEnding = 5, StateShutdown = 10;

	public struct WireVector3 { public float X, Y, Z; }

	public GameServer(IPAddress address, int port) : base(address, port, "game", GameEvents.OpAuthenticate)
	{
		// The game's wire form of Twitch.Math.Vector3 (custom type 'V': X, Y, Z as little-endian floats).
		ServerPeer.CustomTypes.TryRegister(typeof(WireVector3), (byte)'V', o =>
		{
			WireVector3 v = (WireVector3)o;
			return BitConverter.GetBytes(v.X).Concat(BitConverter.GetBytes(v.Y)).Concat(BitConverter.GetBytes(v.Z)).ToArray();
		}, b => new WireVector3 { X = BitConverter.ToSingle(b, 0), Y = BitConverter.ToSingle(b, 4), Z = BitConverter.ToSingle(b, 8) });
	}

	class Seat
	{
		public Session Game;
		public SessionPlayer Player;
		public bool Dead;
	}

	protected override Account AccountOf(ServerPeer peer)
	{
		return peer.UserData is Seat ? ((Seat)peer.UserData).Player.Account : peer.UserData as Account;
	}

	protected override void OnRequest(ServerPeer peer, Account account, OperationRequest request)
	{
		Seat seat = peer.UserData as Seat;
		switch (request.OperationCode)
		{
			case OpReserveSession:
				// ReserveSessionRequest (0 = SessionId, 1 = Mode, 2 = NumSeconds ...): the session must exist and have room
				// for a player, or a spectator seat.
				Session reserved = Sessions.Game((Guid)request[0]);
				bool room = reserved != null && (IsSpectator(request) ? reserved.Spectators.Count < StandInServers.Settings.spectators : reserved.Players.Count < reserved.Capacity);
				peer.SendResponse(request.OperationCode, (short)(room ? 0 : 3), new Dictionary<byte, object>());
				break;
			case GameEvents.OpSessionInfo: Info(peer, request); break;
			case GameEvents.OpJoinSession: Join(peer, account, request); break;
			case GameEvents.OpCreatePlayer: CreatePlayer(peer, seat); break;
			case GameEvents.OpSendChat: if (seat != null) SessionChat.Relay(seat.Game, seat.Player, request); break;
			case GameEvents.OpSendCommand:
				peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object> { { 0, request[0] }, { 1, false } });
				break;
			// What a player sends in play goes on to the others of its session as the event that tells of it; the rest
			// (votes, admin requests, consumables) has none.
			case GameEvents.OpSendClientPlayerActions:
				if (seat == null) break;
				object[] actions = (request[0] as object[])?[1] as object[] ?? new object[0];
				object[] remote = RemoteActions(actions, Respawn(peer, seat, actions));
				if (remote.Length > 0) Relay(seat, EventUpdateRemotePlayerActions, Compact(seat.Player.Id, remote));
				break;
			case GameEvents.OpSendClientPlayerState:
				// SendClientPlayerState (compact: Timestamp, PlayerFlags, Position, LookAt) -> UpdateRemotePlayerState (compact:
				// PlayerId, Timestamp, Flags, Position, LookAt, Health, FullHealth, Armor); unsimulated, a living player is at full health.
				object[] state = seat == null ? null : request[0] as object[];
				if (state != null) Relay(seat, EventUpdateRemotePlayerState, Compact(seat.Player.Id, state[0], state[1], state[2], state[3], seat.Dead ? 0 : 100, 100, 0));
				break;
			case OpFireWeapon: if (seat != null) Relay(seat, EventWorldShotFired, ShotFired(seat, (object[])request[0])); break;
			case OpMovingPlatformTrigger: if (seat != null) Relay(seat, EventMovingPlatformTrigger, request.Parameters); break;
			case GameEvents.OpAccountNameChanged:
				// AccountNameChangedRequest (compact: newAccountName) -> AccountNameChangedEvent (compact: accountId, newAccountName).
				if (seat != null) Relay(seat, EventAccountNameChanged, Compact(seat.Player.AccountId, ((object[])request[0])[0]));
				break;
		}
	}

	static bool IsSpectator(OperationRequest request)
	{
		return request[1] is byte mode && mode == ModeSpectator;
	}

	static Dictionary<byte, object> Compact(params object[] members)
	{
		return new Dictionary<byte, object> { { 0, members } };
	}

	static void Relay(Seat seat, byte eventCode, Dictionary<byte, object> parameters)
	{
		lock (Sessions.Sync) seat.Game.Broadcast(eventCode, parameters, seat.Player);
	}

	// The remote player's actions (ServerToRemotePlayer) for a player's own (ClientPlayerToServer): its ping, weapon and
	// loadout changes, and its respawn when the server brought it back; position acks and pwns (which the server's pwn
	// rules would answer) have none.
	static object[] RemoteActions(object[] actions, bool respawned)
	{
		List<object> remote = new List<object>();
		foreach (object[] a in actions.OfType<object[]>())
			switch (Convert.ToByte(a[0]))
			{
				case ClientActionPing: remote.Add(new object[] { RemoteActionPing, a[1] }); break;
				case ClientActionChangeWeapon: remote.Add(new object[] { RemoteActionChangeWeapon, a[1] }); break;
				case ClientActionChangeWeaponLoadout:
					remote.Add(new object[] { RemoteActionChangeWeaponLoadout, new object[] { Weapon(a[1] as string), Weapon(a[2] as string), Weapon(a[3] as string), Weapon(a[4] as string), null } });
					break;
			}
		if (respawned) remote.Add(new object[] { RemoteActionRespawn });
		return remote.ToArray();
	}

	// FireWeapon (SendClientPlayerFireWeapon, compact: Timestamp, WeaponSlot, Position, Directions, Flags) -> WorldShotFired
	// (0 = SourcePlayerId, 1 = WeaponSlot, 2 = SourcePosition, 3 = HitEndpoints, 4 = HitFlags): unsimulated, each ray runs to
	// the MaxRange of the loadout's weapon in that slot and hits nothing.
	static Dictionary<byte, object> ShotFired(Seat seat, object[] shot)
	{
		ProfileData.WeaponLoadoutData l = seat.Player.Account.Profile.Weapons.Loadout;
		string[] bySlot = { null, l.PrimaryWeaponID, l.SecondaryWeaponID, l.MeleeWeaponID, l.GrenadeWeaponID };
		int slot = Convert.ToInt32(shot[1]);
		JToken weapon = slot < bySlot.Length ? StandInServers.GameData["Weapons"].FirstOrDefault(w => (string)w["Id"] == bySlot[slot]) : null;
		float range = (float?)weapon?["Stats"]?["MaxRange"] ?? 0f;
		WireVector3 from = (WireVector3)shot[2];
		object[] ends = ((object[])shot[3]).Select(d => (object)new WireVector3
			{ X = from.X + ((WireVector3)d).X * range, Y = from.Y + ((WireVector3)d).Y * range, Z = from.Z + ((WireVector3)d).Z * range }).ToArray();
		return new Dictionary<byte, object> { { 0, seat.Player.Id }, { 1, shot[1] }, { 2, from }, { 3, ends }, { 4, ends.Select(e => (object)(byte)0).ToArray() } };
	}

	// SessionInfoRequest (0 = SessionId) -> SessionInfoResponse (0 = GameType, 1 = VariationId, 2 = SessionType, 3 = TwitchScene,
	// 4 = NumPlayers, 5 = MaxPlayers, 6 = NumSpectators, 7 = MaxSpectators (the settings' spectator seats), 8 = NumConnections,
	// 9 = AllowConsumables, 10 = ForceRespawn).
	static void Info(ServerPeer peer, OperationRequest request)
	{
		Session game = Sessions.Game((Guid)request[0]);
		if (game == null)
		{
			peer.SendResponse(request.OperationCode, 3, new Dictionary<byte, object>(), "No such session");
			return;
		}
		JToken variation = Variation(game);
		int players, spectators;
		lock (Sessions.Sync)
		{
			players = game.Players.Count(p => p.Peer != null);
			spectators = game.Spectators.Count(p => p.Peer != null);
		}
		peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object>
		{
			{ 0, Array.IndexOf(Sessions.GameTypeNames, game.GameType) }, { 1, game.Variation }, { 2, (byte)0 }, { 3, game.Map },
			{ 4, players }, { 5, game.Capacity }, { 6, spectators }, { 7, StandInServers.Settings.spectators }, { 8, players + spectators },
			{ 9, (bool?)variation["AllowConsumables"] ?? true }, { 10, (bool?)variation["ForceRespawn"] ?? false },
		});
	}

	static JToken Variation(Session game)
	{
		return StandInServers.GameData["GameVariations"].First(v => (int)v["ID"] == game.Variation);
	}

	// JoinSessionRequest (0 = SessionId, 1 = Mode) -> JoinSessionResponse (compact: Code, SessionId, TwitchScene), then the
	// members (PeerJoinedSession: 0 = AccountId, 1 = AccountName, 2 = PlayerIsCreated) and the round's state (RoundState,
	// compact: NewState, SecondsRemaining, StateDuration). The first join starts the round. A spectator, whom the members
	// are not told of, is shown the players in the round at once (it creates no player of its own).
	static void Join(ServerPeer peer, Account account, OperationRequest request)
	{
		Session game = Sessions.Game((Guid)request[0]);
		if (game == null)
		{
			peer.SendResponse(request.OperationCode, 3, new Dictionary<byte, object>(), "No such session");
			return;
		}
		bool start;
		lock (Sessions.Sync)
		{
			bool spectator = IsSpectator(request);
			SessionPlayer me = game.Member(account, peer, spectator);
			peer.UserData = new Seat { Game = game, Player = me };
			peer.SendResponse(request.OperationCode, 0, new Dictionary<byte, object> { { 0, new object[] { (byte)0, game.Id, game.Map } } });
			foreach (SessionPlayer p in game.Players)
				peer.SendEvent(EventPeerJoinedSession, new Dictionary<byte, object> { { 0, p.AccountId }, { 1, p.Name }, { 2, p != me && p.Peer != null } });
			if (!spectator) game.Broadcast(EventPeerJoinedSession, new Dictionary<byte, object> { { 0, me.AccountId }, { 1, me.Name }, { 2, false } }, me);
			start = !game.Started;
			game.Started = true;
			if (start) game.RoundEnds = DateTime.UtcNow.AddSeconds(StandInServers.Settings.roundSeconds);
			peer.SendEvent(EventRoundState, RoundState(StatePlaying, game));
			SendScores(game, peer);
			if (spectator) foreach (SessionPlayer p in game.Players.Where(p => p.Account == null || p.Created)) peer.SendEvent(EventCreateRemotePlayer, RemotePlayer(p));
		}
		if (start) _ = Task.Run(() => RunRound(game));
	}

	static Dictionary<byte, object> RoundState(byte state, Session game)
	{
		float left = Math.Max(0f, (float)(game.RoundEnds - DateTime.UtcNow).TotalSeconds);
		return new Dictionary<byte, object> { { 0, new object[] { state, left, state == StatePlaying ? StandInServers.Settings.roundSeconds : 0f } } };
	}

	// CreatePlayerResponse (compact: PlayerId, Team, Position, LookAt, Health, FullHealth, Armor, CurrentWeaponSlot,
	// WeaponLoadout, WeaponAmmo, AppliedBuffs): the player's own loadout from its profile, at the map's origin. The player is
	// shown the fillers and the other players created, and those created (and the spectators) the new player.
	static void CreatePlayer(ServerPeer peer, Seat seat)
	{
		if (seat == null)
		{
			peer.SendResponse(GameEvents.OpCreatePlayer, 3, new Dictionary<byte, object>(), "Not in a session");
			return;
		}
		object[] player = new object[] { seat.Player.Id, seat.Player.Team, new WireVector3(), new WireVector3 { Z = 1 }, 100, 100, 0, (byte)0,
			Loadout(seat.Player.Account.Profile), new object[] { 30, 12, 0, 2, 0 }, new object[0] };
		peer.SendResponse(GameEvents.OpCreatePlayer, 0, new Dictionary<byte, object> { { 0, player } });
		SessionPlayer killer;
		lock (Sessions.Sync)
		{
			SendScores(seat.Game, null);
			foreach (SessionPlayer other in seat.Game.Players.Where(p => p.Account == null || p.Created && p != seat.Player)) peer.SendEvent(EventCreateRemotePlayer, RemotePlayer(other));
			seat.Player.Created = true;
			foreach (SessionPlayer other in seat.Game.Players.Where(p => p.Created && p != seat.Player).Concat(seat.Game.Spectators).Where(p => p.Peer != null))
				other.Peer.SendEvent(EventCreateRemotePlayer, RemotePlayer(seat.Player));
			killer = seat.Game.Players.FirstOrDefault(p => p.Account == null);
		}
		if (killer != null && StandInServers.Settings.killSeconds > 0) _ = Task.Run(() => KillOnce(peer, seat, killer));
	}

	// CreateRemotePlayer (compact: PlayerId, AccountId, Name, Team, Position, LookAt, Timestamp, Health, Armor, WaitingToRespawn,
	// CurrentWeaponSlot, WeaponLoadout, AvatarLoadout, PwnLoadout, Skills, AppliedBuffs) of a filler or a player: a few steps
	// from the origin facing it, with a player's loadout and avatar from its profile, a filler's the game data's first weapon
	// of each slot and first avatar part of each body slot.
	static Dictionary<byte, object> RemotePlayer(SessionPlayer member)
	{
		ProfileData profile = member.Account?.Profile;
		object[] weapons = profile != null ? Loadout(profile)
			: new object[] { Weapon(FirstWeapon("Primary")), Weapon(FirstWeapon("Secondary")), Weapon(FirstWeapon("Melee")), Weapon(FirstWeapon("Grenade")), null };
		object[] avatar = profile != null ? Avatar(profile) : new[] { "Head", "Chest", "Arms", "Hands", "Legs" }.Select(slot => (object)new object[]
			{ (string)StandInServers.GameData["AvatarParts"].FirstOrDefault(a => (string)a["BodySlot"] == slot)?["Id"], 1 }).Append(false).ToArray();
		object[] remote = new object[] { member.Id, member.AccountId, member.Name, member.Team, new WireVector3 { X = 5, Z = 5 }, new WireVector3 { X = -1, Z = -1 },
			0, 100, 0, false, (byte)1, weapons, avatar, new object[0], new object[] { new object[0] }, new object[0] };
		return new Dictionary<byte, object> { { 0, remote } };
	}

	// PlayerWeaponLoadoutData (Primary, Secondary, Melee, Grenade, Special) of the profile's loadout.
	static object[] Loadout(ProfileData profile)
	{
		ProfileData.WeaponLoadoutData l = profile.Weapons.Loadout;
		return new object[] { Weapon(l.PrimaryWeaponID), Weapon(l.SecondaryWeaponID), Weapon(l.MeleeWeaponID), Weapon(l.GrenadeWeaponID), null };
	}

	// PlayerAvatarLoadoutData (Head, Chest, Arm, Hand, Leg: ID, Level; TeamSkin) of the profile's avatar loadout.
	static object[] Avatar(ProfileData profile)
	{
		ProfileData.AvatarLoadoutData l = profile.Avatar.Loadout;
		return new[] { l.HeadSlotIndex, l.ChestSlotIndex, l.ArmSlotIndex, l.HandSlotIndex, l.LegSlotIndex }.Select(i =>
		{
			ProfileData.AvatarPartData part;
			profile.Avatar.PartsByIndex.TryGetValue(i, out part);
			return (object)new object[] { part?.Id, part?.Level ?? 1 };
		}).Append(false).ToArray();
	}

	static string FirstWeapon(string slot)
	{
		return (string)StandInServers.GameData["Weapons"].FirstOrDefault(w => (string)w["Slot"] == slot)?["Id"];
	}

	// After the settings' killSeconds, while the round runs, the filler kills the player: the player is told (UpdatePlayerActions,
	// compact: Actions, with Killed: KillerID, KillingWeaponID, DamageFlags, SecondsUntilRespawn) and every member sees it
	// (PlayerKilled: 0 = DeadPlayerId, 1 = KillerPlayerId, 2 = KillerAccountId, 3 = KillingWeaponId, 4 = DamageFlags).
	static async Task KillOnce(ServerPeer peer, Seat seat, SessionPlayer killer)
	{
		await Task.Delay(TimeSpan.FromSeconds(StandInServers.Settings.killSeconds));
		lock (Sessions.Sync)
		{
			if (seat.Player.Peer != peer || DateTime.UtcNow >= seat.Game.RoundEnds) return;
			string weapon = FirstWeapon("Primary");
			seat.Dead = true;
			killer.Kills++;
			seat.Player.Deaths++;
			Console.WriteLine("[game] " + killer.Name + " kills " + seat.Player.Name);
			peer.SendEvent(EventUpdatePlayerActions, new Dictionary<byte, object> { { 0, new object[] { new object[] { new object[] { ActionKilled, killer.Id, weapon, 0, 0f } } } } });
			seat.Game.Broadcast(EventUpdateRemotePlayerActions, Compact(seat.Player.Id, new object[] { new object[] { RemoteActionKilled, killer.Id, weapon, 0, 0f } }), seat.Player);
			seat.Game.Broadcast(EventPlayerKilled, new Dictionary<byte, object> { { 0, seat.Player.Id }, { 1, killer.Id }, { 2, killer.AccountId }, { 3, weapon }, { 4, 0 } });
			SendScores(seat.Game, null);
		}
	}

	// SendClientPlayerActions (compact: Timestamp, Actions): a dead player's Respawn action brings it back (the Respawn action).
	// True when it did.
	static bool Respawn(ServerPeer peer, Seat seat, object[] actions)
	{
		if (!actions.OfType<object[]>().Any(a => a.Length > 0 && Convert.ToByte(a[0]) == ClientActionRespawn)) return false;
		lock (Sessions.Sync)
		{
			if (!seat.Dead) return false;
			seat.Dead = false;
			Console.WriteLine("[game] " + seat.Player.Name + " respawns");
			peer.SendEvent(EventUpdatePlayerActions, new Dictionary<byte, object> { { 0, new object[] { new object[] { new object[] { ActionRespawned } } } } });
		}
		return true;
	}

	// SessionScoreUpdate (ScoreData: 0 = PlayerId, 1 = AccountId, 2 = Team, 3 = Score, 4 = Kills, 5 = Deaths, 6 = Assists,
	// 7 = PWNs, 8 = Captures) of every player of the session, fillers included, to one peer or to all. Nothing is simulated,
	// so only the filler's kill counts (a kill and a death); the rest is 0.
	static void SendScores(Session game, ServerPeer to)
	{
		foreach (SessionPlayer p in game.Players)
		{
			var score = new Dictionary<byte, object> { { 0, p.Id }, { 1, p.AccountId }, { 2, p.Team }, { 3, 0 }, { 4, p.Kills }, { 5, p.Deaths }, { 6, 0 }, { 7, 0 }, { 8, 0 } };
			if (to != null) to.SendEvent(EventSessionScoreUpdate, score);
			else game.Broadcast(EventSessionScoreUpdate, score);
		}
	}

	// RoundAwardData (LootPackage, compact: Coins, Credits, GXP, OXP, AvatarParts, WeaponXPs, Boosters, PWNs, Weapons): the
	// rewards of the awards earned; with no simulation none is earned, so it is empty.
	static Dictionary<byte, object> RoundAward()
	{
		return new Dictionary<byte, object> { { 0, Wire.Loot(0, 0, 0, 0) } };
	}

	// PlayerWeaponData: WeaponID, Mods, UnlockedNodes.
	static object[] Weapon(string id)
	{
		return string.IsNullOrEmpty(id) ? null : new object[] { id, new object[0], new object[0] };
	}

	// The round timer: when it runs out every member is told that the round ends (RoundState Ending, then Shutdown).
	static async Task RunRound(Session game)
	{
		await Task.Delay(TimeSpan.FromSeconds(StandInServers.Settings.roundSeconds));
		lock (Sessions.Sync)
		{
			Console.WriteLine("[game] round of " + game.Id + " ends");
			SendScores(game, null);
			foreach (SessionPlayer p in game.Players.Where(p => p.Peer != null)) p.Peer.SendEvent(EventRoundAwardData, RoundAward());
			game.Broadcast(EventRoundState, RoundState(StateEnding, game));
			game.Broadcast(EventRoundState, RoundState(StateShutdown, game));
		}
	}

	protected override void OnClosed(ServerPeer peer)
	{
		Seat seat = peer.UserData as Seat;
		if (seat == null) return;
		lock (Sessions.Sync)
		{
			if (seat.Game.Spectators.Remove(seat.Player)) return;
			seat.Game.Players.Remove(seat.Player);
			if (seat.Player.Created) seat.Game.Broadcast(EventRemoveRemotePlayer, new Dictionary<byte, object> { { 0, seat.Player.Id } });
			seat.Game.Broadcast(EventPeerLeftSession, Compact(seat.Player.AccountId));
		}
	}
}
