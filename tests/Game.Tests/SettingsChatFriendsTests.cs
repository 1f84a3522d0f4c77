using System.Collections.Generic;
using Xunit;

public class SettingsChatFriendsTests
{
	// The seeded account of stubs/Servers/profiles.json (tutorials done), with its Steam friend Rookie online.
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" }, { "STEAM_FRIENDS", "76561190000000003:Rookie" } };

	static Account Account(string name) { return StandInServers.FindAccount(p => p.AccountName == name); }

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
		game.Send("click NavBar(Clone)/Buttons/Play");
		Assert.True(game.DumpUntil("GameModeSelection(Clone) [CustomGameDialog]"), game.Output);
		game.Send("click GameModeSelection(Clone)/Panel/AnyMode");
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
			game.Send("click NavBar(Clone)/Buttons/Play");
			Assert.True(game.DumpUntil("GameModeSelection(Clone) [CustomGameDialog]"), game.Output);
			game.Send("click GameModeSelection(Clone)/Panel/AnyMode");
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
	public void FriendsListArrivesAndShowsTheOnlineFriend()
	{
		GameProcess.OnTheMainMenu(Veteran, game =>
		{
			Assert.True(game.DumpUntil("Name [UILabel \"Rookie \"]"), game.Output);
			Assert.Contains("Event[FriendsListFull]", game.Output);
		});
	}
}
