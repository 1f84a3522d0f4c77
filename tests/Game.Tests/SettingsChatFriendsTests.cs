using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class SettingsChatFriendsTests
{
	// The seeded account of stubs/Servers/profiles.json (tutorials done), with its Steam friend Rookie online.
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string>(GameProcess.Veteran) { ["STEAM_FRIENDS"] = "76561190000000003:Rookie" };

	static Account Account(string name) { return StandInServers.FindAccount(p => p.AccountName == name); }

	static void Say(GameProcess game, string line)
	{
		game.Send("type Chat/ChatObjects/Input " + line);
		game.Send("key Return");
	}

	[Fact]
	public void SettingsPanelAppliesInvertMouseAndTheHomeServerKeepsIt()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			Assert.False(Account("Veteran").Profile.Settings.InvertMouse);
			game.Send("click Buttons/Settings");
			Assert.True(game.DumpUntil("Row-Invert Mouse Y [UI_SettingsPanelCheckboxRow]"), game.Output);
			game.Send("click Row-Invert Mouse Y/Checkbox");
			game.Send("click Settings(Clone)/ApplyButton");
			Assert.True(game.WaitFor("OpResponse[SaveSettings] - OK"), game.Output);
			Assert.True(Account("Veteran").Profile.Settings.InvertMouse);
			game.Send("dump Row-Invert Mouse Y");
			Assert.True(game.WaitFor("Value [TextMesh \"On\"]"), game.Output);
		});
	}

	// Each row is named for its label, which the English text gives (without it the row read "Row-AUDIO_MASTER").
	[Fact]
	public void SettingsAudioTabShowsItsRowsInEnglish()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			game.Send("click Buttons/Settings");
			Assert.True(game.DumpUntil("Settings(Clone) [UI_SettingsPanel]"), game.Output);
			game.Send("click Settings(Clone)/Tabs/Audio");
			Assert.True(game.DumpUntil("Row-Master [UI_SettingsPanelSliderRow]"), game.Output);
		});
	}

	// The lobby (PLAY, then a mode) shows the session chat; its input closes when the match's countdown starts and opens
	// again on the Match Details tab.
	static void OpenLobbyChat(GameProcess game)
	{
		game.PlayOnline();
		Assert.True(game.WaitFor("Lobby: Received LobbyInfoResponse"), game.Output);
		game.Send("click Lobby(Clone)/Tabs/WeaponLoadout");
		game.Send("click Lobby(Clone)/Tabs/MatchDetails");
		Assert.True(game.DumpUntil("ChatType [Text \"All\"]"), game.Output);
	}

	// A line typed in the lobby's chat goes to the lobby server, which sends it to everyone in the lobby; it shows from that echo.
	[Fact]
	public void ALobbyChatLineShowsFromTheLobbyServersEcho()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			OpenLobbyChat(game);
			// The chat takes no line within its spam timeout (5 s) of the start.
			game.Send("wait 300");
			game.Send("type Chat/ChatObjects/Input hello lobby");
			game.Send("key Return");
			Assert.True(game.DumpUntil("[Text \"Veteran: hello lobby\"]"), game.Output);
		}, "--lobbyCountdown", "60");
	}

	// In a round the chat key (T) opens the chat; a line goes to the game server, which sends it to everyone in the session.
	[Fact]
	public void ARoundChatLineShowsFromTheGameServersEcho()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			game.PlayOnline();
			Assert.True(game.WaitFor("Received RoundStateUpdate newState = Playing"), game.Output);
			game.Seen("key T\ndump Chat/ChatObjects/Input", "^\\s*ChatType \\[Text \"All\"\\]");
			game.Send("type Chat/ChatObjects/Input gg");
			game.Send("key Return");
			Assert.True(game.DumpUntil("[Text \"Veteran: gg\"]"), game.Output);
		}, "--lobbyCountdown", "1", "--roundSeconds", "60");
	}

	// A slash command typed in the lobby's chat goes to the home server, whose answer comes back as a chat event into the same chat.
	[Fact]
	public void AFriendIsAddedByNameFromTheLobbyChat()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			OpenLobbyChat(game);
			game.Send("type Chat/ChatObjects/Input /friend Recruit");
			game.Send("key Return");
			Assert.True(game.DumpUntil("[Text \": Recruit is now on your friends list\"]"), game.Output);
			Assert.Contains("Event[Chat]", game.Output);
			Assert.Contains(Account("Recruit").Profile.AccountId, Account("Veteran").Friends);
		}, "--lobbyCountdown", "60");
	}

	[Fact]
	public void UnfriendTakesAFriendOffTheFriendsList()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			OpenLobbyChat(game);
			Say(game, "/unfriend Rookie");
			Assert.True(game.DumpUntil("[Text \": Rookie is no longer on your friends list\"]"), game.Output);
			Assert.Contains("Event[FriendsListRemoveFriend]", game.Output);
			Assert.DoesNotContain(Account("Rookie").Profile.AccountId, Account("Veteran").Friends);
		}, "--lobbyCountdown", "60");
	}

	// /block puts a player on the profile's ignore list and /unblock takes it off; each change reaches the client's profile.
	[Fact]
	public void BlockAndUnblockChangeTheProfilesIgnoreList()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			OpenLobbyChat(game);
			Say(game, "/block Recruit");
			Assert.True(game.DumpUntil("[Text \": Recruit is now blocked\"]"), game.Output);
			Assert.Contains(Account("Recruit").Profile.AccountId, Account("Veteran").Profile.Contacts.IgnoresById.Keys);
			Say(game, "/unblock Recruit");
			Assert.True(game.DumpUntil("[Text \": Recruit is no longer blocked\"]"), game.Output);
			Assert.Empty(Account("Veteran").Profile.Contacts.IgnoresById);
			Assert.Equal(2, Regex.Matches(game.Output, "Event\\[ProfileChange\\]").Count);
		}, "--lobbyCountdown", "60");
	}

	// Two players in one lobby: /invite reaches the other, whose /accept makes the party that both clients are told of.
	[Fact]
	public void APartyIsMadeByInviteAndAccept()
	{
		GameProcess.WithServers(() =>
		{
			using GameProcess veteran = GameProcess.AtTheMainMenu(Veteran), rookie = GameProcess.AtTheMainMenu(GameProcess.Rookie);
			OpenLobbyChat(veteran);
			OpenLobbyChat(rookie);
			Say(veteran, "/invite Rookie");
			Assert.True(rookie.DumpUntil("[Text \": Veteran invited you to a party.\"]"), rookie.Output);
			Say(rookie, "/accept");
			Assert.True(rookie.DumpUntil("[Text \": You joined a party.\"]"), rookie.Output);
			Assert.True(veteran.DumpUntil("[Text \": Rookie joined the party.\"]"), veteran.Output);
		}, "--lobbyCountdown", "60");
	}

	// Rookie plays a round (quick match); then Veteran starts, its Steam friends list showing Rookie in that round (rich
	// presence with the round's join command).
	static GameProcess WithRookieInARound(GameProcess rookie, out string session)
	{
		rookie.PlayOnline();
		Assert.True(rookie.WaitFor("Received RoundStateUpdate newState = Playing"), rookie.Output);
		session = Regex.Matches(rookie.Output, "CallOperation OpCode.JoinSession (\\S+)").Last().Groups[1].Value;
		string connect = "-joinfriend " + StandInServers.Settings.publicAddress + "/" + session + "/" + Account("Rookie").Profile.AccountId;
		return GameProcess.AtTheMainMenu(new Dictionary<string, string>(Veteran) { ["STEAM_FRIENDS"] = "76561190000000003:Rookie:In a round:" + connect });
	}

	// Rookie plays a round; Veteran's Steam friends list shows Rookie in it (rich presence), and its join button asks the
	// home server, which finds Rookie in that game session, and goes there.
	[Fact]
	public void JoiningAFriendFromTheFriendsListGoesToTheFriendsGame()
	{
		GameProcess.WithServers(() =>
		{
			using GameProcess rookie = GameProcess.AtTheMainMenu(GameProcess.Rookie);
			string session;
			using GameProcess veteran = WithRookieInARound(rookie, out session);
			Assert.True(veteran.DumpUntil("JoinGameButton [UIButton]"), veteran.Output);
			veteran.Send("click FriendTile(Clone)/JoinGameButton");
			Assert.True(veteran.WaitFor("OpResponse[JoinFriendRequest] - OK"), veteran.Output);
			Assert.True(veteran.WaitFor("CallOperation OpCode.JoinSession " + session), veteran.Output);
			Assert.True(veteran.WaitFor("Received RoundStateUpdate newState = Playing"), veteran.Output);
		}, "--lobbyCountdown", "1", "--roundSeconds", "60");
	}

	// The same with F3 held: the home server's SpectateFriend sends Veteran to Rookie's round as a spectator, where Rookie is
	// a remote player whose state and actions (sent each tick) reach Veteran as the remote player's events.
	[Fact]
	public void SpectatingAFriendFromTheFriendsListWatchesTheFriendsRound()
	{
		GameProcess.WithServers(() =>
		{
			using GameProcess rookie = GameProcess.AtTheMainMenu(GameProcess.Rookie);
			using GameProcess veteran = WithRookieInARound(rookie, out _);
			Assert.True(veteran.DumpUntil("JoinGameButton [UIButton]"), veteran.Output);
			veteran.Send("key F3");
			veteran.Send("click FriendTile(Clone)/JoinGameButton");
			Assert.True(veteran.WaitFor("OpResponse[SpectateFriendRequest] - OK"), veteran.Output);
			Assert.True(veteran.DumpUntil("Spectator(Clone) [Camera"), veteran.Output);
			Assert.True(veteran.DumpUntil("RemotePlayer - Rookie [RemotePlayer"), veteran.Output);
			Thread.Sleep(1000);
			Assert.DoesNotContain("Failed to process EventCode", veteran.Output);
		}, "--lobbyCountdown", "1", "--roundSeconds", "60", "--killSeconds", "0");
	}

	[Fact]
	public void FriendsListArrivesAndShowsTheOnlineFriend()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			Assert.True(game.DumpUntil("Name [UILabel \"Rookie \"]"), game.Output);
			Assert.Contains("Event[FriendsListFull]", game.Output);
		});
	}
}
