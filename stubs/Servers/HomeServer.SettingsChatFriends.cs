// Stand-in server: the home server's settings, chat and friends operations. Saved settings go into the profile; a chat
// message comes back to its sender as the chat event; the friends list (the account's friends, by AccountId) goes to
// the client after sign-in and after a change. The chat's slash commands that the home server answers: friend, unfriend
// and listfriend on the friends list, block, unblock and listblock on the profile's ignore list, and the party's
// (HomeServer.Party.cs); each answers its sender with a system chat line.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode / EventCode, ChatMessageChannel, ReturnCode).
	const byte OpAddFriend = 2, OpChat = 13, OpSaveSettings = 37, OpSendCommand = 40;
	const byte EventChat = 4, EventFriendsListFull = 8, EventFriendsListRemoveFriend = 11;
	const int ProfileContacts = 10;
	const byte ChannelSystem = 27;

	// SaveSettingsRequest (DataContract): 0 = Settings { FOV, InvertMouse, ZoomToggle, CrouchToggle,
	// FlavorVoiceoversEnabled, KeyBindingSettings [{ Id, Slot, KeyCode }] }.
	static void SaveSettings(ServerPeer peer, Account account, OperationRequest request)
	{
		object[] s = request[0] as object[];
		if (s == null || s.Length < 6)
		{
			peer.SendResponse(OpSaveSettings, ReturnRefused, new Dictionary<byte, object>(), "No settings");
			return;
		}
		StandInServers.ProfileWire(account, p => p.Settings = new ProfileData.SettingsData
		{
			FOV = Convert.ToSingle(s[0]),
			InvertMouse = (bool)s[1],
			ZoomToggle = (bool)s[2],
			CrouchToggle = (bool)s[3],
			FlavorVoiceoversEnabled = (bool)s[4],
			KeyBindingSettings = ((s[5] as object[]) ?? new object[0]).Cast<object[]>()
				.Select(k => new ProfileData.KeyBindData { Id = Convert.ToInt32(k[0]), Slot = Convert.ToInt32(k[1]), KeyCode = Convert.ToInt32(k[2]) }).ToList(),
		});
		peer.SendResponse(OpSaveSettings, ReturnOK, new Dictionary<byte, object>());
	}

	// SendChatRequest (DataContract): 0 = Channel, 1 = Message, 2 = RecipientAccountName. The sender gets it back as the
	// ChatMessage event (DataContract: 0 = Channel, 1 = Message, 2 = SenderId, 3 = SenderName).
	static void Chat(ServerPeer peer, Account account, OperationRequest request)
	{
		string message = request[1] as string;
		if (!string.IsNullOrWhiteSpace(message))
		{
			Guid id;
			string name;
			lock (account) { id = account.Profile.AccountId; name = account.Profile.AccountName; }
			peer.SendEvent(EventChat, new Dictionary<byte, object> { { 0, request[0] }, { 1, message }, { 2, id }, { 3, name } });
		}
		peer.SendResponse(OpChat, ReturnOK, new Dictionary<byte, object>());
	}

	// AddFriendRequest (DataContract): 0 = AccountId, 1 = AccountName, 2 = Note, 3 = Priority.
	static void AddFriend(ServerPeer peer, Account account, OperationRequest request)
	{
		Guid id = request[0] is Guid g ? g : Guid.Empty;
		string error = AddFriend(peer, account, id, request[1] as string);
		peer.SendResponse(OpAddFriend, error == null ? ReturnOK : ReturnObjectNotFound, new Dictionary<byte, object>(), error);
	}

	// The slash commands by word: each takes the command's words and returns the line for its sender (null for none).
	static readonly Dictionary<string, Func<ServerPeer, Account, string[], string>> Commands = new Dictionary<string, Func<ServerPeer, Account, string[], string>>
	{
		{ "friend", (peer, account, words) => words.Length < 2 ? "Usage: /friend <name>" : AddFriend(peer, account, Guid.Empty, words[1]) ?? words[1] + " is now on your friends list" },
		{ "unfriend", Unfriend },
		{ "listfriend", ListFriends },
		{ "block", Block },
		{ "unblock", Unblock },
		{ "listblock", (peer, account, words) => List("block list", account.Profile.Contacts.IgnoresById.Values.Select(c => c.Name).ToList()) },
		{ "invite", Invite },
		{ "accept", Accept },
		{ "decline", Decline },
		{ "leaveparty", (peer, account, words) => LeaveParty(account, ReasonLeave) },
		{ "kick", Kick },
		{ "promote", Promote },
	};

	// SendCommandRequest (DataContract): 0 = Id, 1 = Command; answered with SendCommandResponse: 0 = Id, 1 = Handled.
	static void SendCommand(ServerPeer peer, Account account, OperationRequest request)
	{
		string[] words = ((request[1] as string) ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Func<ServerPeer, Account, string[], string> command = null;
		bool handled = words.Length > 0 && Commands.TryGetValue(words[0].ToLowerInvariant(), out command);
		if (handled)
		{
			string line = command(peer, account, words);
			if (line != null) SendSystemMessage(peer, line);
		}
		peer.SendResponse(OpSendCommand, ReturnOK, new Dictionary<byte, object> { { 0, request[0] }, { 1, handled } });
	}

	static string ListFriends(ServerPeer peer, Account account, string[] words)
	{
		Guid[] ids;
		lock (account) ids = account.Friends.ToArray();
		return List("friends list", ids.Select(id => StandInServers.FindAccount(p => p.AccountId == id)).Where(a => a != null).Select(a => a.Profile.AccountName));
	}

	static string List(string what, IEnumerable<string> names)
	{
		string list = string.Join(", ", names);
		return list.Length == 0 ? "Your " + what + " is empty" : list;
	}

	// Takes the friend named off the friends list; the client is told by FriendsListRemoveFriendEvent (DataContract: 0 = Id).
	static string Unfriend(ServerPeer peer, Account account, string[] words)
	{
		if (words.Length < 2) return "Usage: /unfriend <name>";
		Account friend = StandInServers.FindAccount(p => string.Equals(p.AccountName, words[1], StringComparison.OrdinalIgnoreCase));
		Guid id = friend == null ? Guid.Empty : friend.Profile.AccountId;
		lock (account)
			if (!account.Friends.Remove(id)) return words[1] + " is not on your friends list";
		peer.SendEvent(EventFriendsListRemoveFriend, new Dictionary<byte, object> { { 0, id } });
		return friend.Profile.AccountName + " is no longer on your friends list";
	}

	// Adds the player named to the profile's ignore list (Contacts.IgnoresById: Id -> { Id, Name, Note }), whose chat the
	// client then drops; the changed contacts go to the client as a ProfileChange event.
	static string Block(ServerPeer peer, Account account, string[] words)
	{
		if (words.Length < 2) return "Usage: /block <name>";
		Account other = StandInServers.FindAccount(p => string.Equals(p.AccountName, words[1], StringComparison.OrdinalIgnoreCase));
		if (other == null) return "No player named " + words[1];
		if (other == account) return "You cannot block yourself";
		Guid id = other.Profile.AccountId;
		string name = other.Profile.AccountName;
		return ChangeContacts(peer, account, c => c.IgnoresById.TryAdd(id, new ProfileData.ContactData { Id = id, Name = name, Note = "" }))
			? name + " is now blocked" : name + " is already blocked";
	}

	static string Unblock(ServerPeer peer, Account account, string[] words)
	{
		if (words.Length < 2) return "Usage: /unblock <name>";
		string name = null;
		bool removed = ChangeContacts(peer, account, c =>
		{
			ProfileData.ContactData contact = c.IgnoresById.Values.FirstOrDefault(o => string.Equals(o.Name, words[1], StringComparison.OrdinalIgnoreCase));
			name = contact == null ? null : contact.Name;
			return contact != null && c.IgnoresById.Remove(contact.Id);
		});
		return removed ? name + " is no longer blocked" : words[1] + " is not on your block list";
	}

	// Applies the change to the profile's contacts; when it changed them, sends the ProfileChange event.
	static bool ChangeContacts(ServerPeer peer, Account account, Func<ProfileData.ContactsData, bool> change)
	{
		bool changed = false;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			changed = change(p.Contacts);
			if (!changed) return;
			changes = new object[ProfileMembers];
			changes[ProfileContacts] = Wire.Encode(p.Contacts);
		});
		if (changed) peer.SendEvent(EventProfileChange, new Dictionary<byte, object> { { 0, new object[] { changes } } });
		return changed;
	}

	// Adds the account named (or with the id) to the friends list and sends the new list; returns why not, or null.
	static string AddFriend(ServerPeer peer, Account account, Guid id, string name)
	{
		Account friend = StandInServers.FindAccount(p => id != Guid.Empty ? p.AccountId == id : string.Equals(p.AccountName, name, StringComparison.OrdinalIgnoreCase));
		if (friend == null) return "No player named " + name;
		if (friend == account) return "You cannot add yourself";
		lock (account)
		{
			if (account.Friends.Contains(friend.Profile.AccountId)) return friend.Profile.AccountName + " is already on your friends list";
			account.Friends.Add(friend.Profile.AccountId);
		}
		SendFriendsList(peer, account);
		return null;
	}

	// FullFriendsListEvent (CompactDataContract): parameter 0 = { FriendsList { Friends { id: Friend } } }, a Friend being
	// { Id, Name, Note, Priority, InGame, InLobby, GameSessionId }.
	public static void SendFriendsList(ServerPeer peer, Account account)
	{
		List<object> friends = new List<object>();
		Guid[] ids;
		lock (account) ids = account.Friends.ToArray();
		foreach (Guid id in ids)
		{
			Account f = StandInServers.FindAccount(p => p.AccountId == id);
			if (f == null) continue;
			friends.Add(id);
			friends.Add(new object[] { id, f.Profile.AccountName, "", (byte)0, false, false, Guid.Empty });
		}
		peer.SendEvent(EventFriendsListFull, new Dictionary<byte, object> { { 0, new object[] { new object[] { friends.ToArray() } } } });
	}

	static void SendSystemMessage(ServerPeer peer, string message)
	{
		peer.SendEvent(EventChat, new Dictionary<byte, object> { { 0, ChannelSystem }, { 1, message }, { 2, Guid.Empty }, { 3, "" } });
	}
}
