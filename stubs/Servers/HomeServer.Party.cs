// Stand-in server: the home server's parties, run by the chat's slash commands. "invite <name>" invites a signed-in player
// to the inviter's party (a new one when the inviter has none), "accept" and "decline" answer the invite, "leaveparty"
// leaves, and the leader's "kick <name>" and "promote <name>" remove a member or hand over the lead. Each change goes to
// the members as the party events the client reads; a member whose connection ends leaves its party.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.EventCode, PartyLeaveReason).
	const byte EventPartyInvite = 12, EventPartyJoin = 14, EventPartyLeave = 15, EventPartyMemberAdd = 16, EventPartyMemberRemove = 17, EventPartySetLeader = 19;
	const byte ReasonLeave = 0, ReasonKick = 1;

	class Party
	{
		public Guid Id = Guid.NewGuid();
		public Account Leader;
		public readonly List<Account> Members = new List<Account>();
	}

	// Under the lock of Online: the signed-in accounts' connections, each member's party, each invitee's pending invite.
	static readonly Dictionary<Account, ServerPeer> Online = new Dictionary<Account, ServerPeer>();
	static readonly Dictionary<Account, Party> Parties = new Dictionary<Account, Party>();
	static readonly Dictionary<Account, Party> Invites = new Dictionary<Account, Party>();

	static void Send(Account to, byte code, Dictionary<byte, object> parameters)
	{
		ServerPeer peer;
		if (Online.TryGetValue(to, out peer)) peer.SendEvent(code, parameters);
	}

	// Party (plain class): PartyId, LeaderId, Members { id: PartyMember { Id, Name } }.
	static object[] PartyWire(Party party)
	{
		return new object[] { party.Id, party.Leader.Profile.AccountId, party.Members.SelectMany(m => new object[] { m.Profile.AccountId, MemberWire(m) }).ToArray() };
	}

	static object[] MemberWire(Account member)
	{
		return new object[] { member.Profile.AccountId, member.Profile.AccountName };
	}

	static Account Member(Party party, string name)
	{
		return party.Members.FirstOrDefault(m => string.Equals(m.Profile.AccountName, name, StringComparison.OrdinalIgnoreCase));
	}

	// PartyInviteEvent (DataContract: 0 = PartyId, 1 = InvitorName) to the player named.
	static string Invite(ServerPeer peer, Account account, string[] words)
	{
		if (words.Length < 2) return "Usage: /invite <name>";
		lock (Online)
		{
			Account other = Online.Keys.FirstOrDefault(a => string.Equals(a.Profile.AccountName, words[1], StringComparison.OrdinalIgnoreCase));
			if (other == null) return words[1] + " is not online";
			if (other == account) return "You cannot invite yourself";
			Party party;
			if (!Parties.TryGetValue(account, out party))
				party = Invites.Values.FirstOrDefault(p => p.Leader == account) ?? new Party { Leader = account, Members = { account } };
			else if (party.Leader != account) return "Only the party leader can invite";
			if (party.Members.Contains(other)) return other.Profile.AccountName + " is already in your party";
			Invites[other] = party;
			Send(other, EventPartyInvite, new Dictionary<byte, object> { { 0, party.Id }, { 1, account.Profile.AccountName } });
			return "You invited " + other.Profile.AccountName + " to your party";
		}
	}

	// The invitee joins (PartyJoinEvent, compact: { Party }); the others are told (PartyMemberAddEvent, compact: { Member }).
	// A party's first join makes it: its leader gets the party first.
	static string Accept(ServerPeer peer, Account account, string[] words)
	{
		lock (Online)
		{
			Party party;
			if (!Invites.Remove(account, out party)) return "You have no party invite";
			if (Parties.ContainsKey(account)) return "You are already in a party";
			Party leaders;
			bool made = Parties.TryGetValue(party.Leader, out leaders);
			if (!Online.ContainsKey(party.Leader) || !party.Members.Contains(party.Leader) || (made && leaders != party)) return "That party no longer exists";
			if (!made)
			{
				Parties[party.Leader] = party;
				Send(party.Leader, EventPartyJoin, new Dictionary<byte, object> { { 0, new object[] { PartyWire(party) } } });
			}
			foreach (Account m in party.Members) Send(m, EventPartyMemberAdd, new Dictionary<byte, object> { { 0, new object[] { MemberWire(account) } } });
			party.Members.Add(account);
			Parties[account] = party;
			Send(account, EventPartyJoin, new Dictionary<byte, object> { { 0, new object[] { PartyWire(party) } } });
			return null;
		}
	}

	static string Decline(ServerPeer peer, Account account, string[] words)
	{
		lock (Online)
		{
			Party party;
			if (!Invites.Remove(account, out party)) return "You have no party invite";
			ServerPeer leader;
			if (Online.TryGetValue(party.Leader, out leader)) SendSystemMessage(leader, account.Profile.AccountName + " declined your party invite");
			return "You declined the party invite";
		}
	}

	// The member leaves (PartyLeaveEvent: 0 = Reason) and the others are told (PartyMemberRemoveEvent: 0 = MemberId,
	// 1 = Reason); a leaving leader hands the lead to the next member (PartySetLeaderEvent: 0 = LeaderId).
	static string LeaveParty(Account account, byte reason)
	{
		lock (Online)
		{
			Party party;
			if (!Parties.Remove(account, out party)) return "You are not in a party";
			party.Members.Remove(account);
			Send(account, EventPartyLeave, new Dictionary<byte, object> { { 0, reason } });
			foreach (Account m in party.Members) Send(m, EventPartyMemberRemove, new Dictionary<byte, object> { { 0, account.Profile.AccountId }, { 1, reason } });
			if (party.Leader == account && party.Members.Count > 0) SetLeader(party, party.Members[0]);
			return null;
		}
	}

	static string Kick(ServerPeer peer, Account account, string[] words)
	{
		if (words.Length < 2) return "Usage: /kick <name>";
		lock (Online)
		{
			Party party;
			if (!Parties.TryGetValue(account, out party) || party.Leader != account) return "Only the party leader can kick";
			Account member = Member(party, words[1]);
			if (member == null || member == account) return words[1] + " is not in your party";
			return LeaveParty(member, ReasonKick);
		}
	}

	static string Promote(ServerPeer peer, Account account, string[] words)
	{
		if (words.Length < 2) return "Usage: /promote <name>";
		lock (Online)
		{
			Party party;
			if (!Parties.TryGetValue(account, out party) || party.Leader != account) return "Only the party leader can promote";
			Account member = Member(party, words[1]);
			if (member == null || member == account) return words[1] + " is not in your party";
			SetLeader(party, member);
			return null;
		}
	}

	static void SetLeader(Party party, Account leader)
	{
		party.Leader = leader;
		foreach (Account m in party.Members) Send(m, EventPartySetLeader, new Dictionary<byte, object> { { 0, leader.Profile.AccountId } });
	}

	// A signed-in account's connection ends: it is no longer online, its invite lapses, it leaves its party.
	protected override void OnClosed(ServerPeer peer)
	{
		Account account = peer.UserData as Account;
		if (account == null) return;
		lock (Online)
		{
			ServerPeer current;
			if (!Online.TryGetValue(account, out current) || current != peer) return;
			Online.Remove(account);
			Invites.Remove(account);
			LeaveParty(account, ReasonLeave);
		}
	}
}
