using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void QuickMatchJoinsALobbyThatShowsThePlayersAndCountsDown()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.PlayOnline();
			Assert.True(game.WaitFor("Lobby: Received LobbyInfoResponse. Player Count = 2 ChosenMap: Warehouse 1"), game.Output);
			Assert.True(game.DumpUntil("TopRightText2 [UILabel \"0:2"), game.Output);
			game.Send("dump Lobby(Clone)/WaitingForPlayers");
			Assert.True(game.WaitFor("PlayerName [UILabel \"Filler1\"]"), game.Output);
			Assert.True(game.WaitFor("PlayerName [UILabel \"Veteran\"]"), game.Output);
			Assert.Contains("SubtitleText [UILabel \"Deathmatch\"]", game.Output);
		}, "--lobbyCountdown", "30", "--mapVoteSeconds", "0");
	}

	[Fact]
	public void TheLobbyHandsOverToTheGameServerWhichRunsTheRound()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.PlayOnline();
			Assert.True(game.WaitFor("GameSession: Session Info [Map=Warehouse][GameType=DeathMatch]"), game.Output);
			Assert.True(game.WaitFor("TwitchClient: OnOperationResponse OpCode.JoinSession.  ReturnCode=0"), game.Output);
			Assert.True(game.WaitFor("Received RoundStateUpdate newState = Playing Duration: 3"), game.Output);
			Assert.True(game.WaitFor("Received RoundStateUpdate newState = Shutdown"), game.Output);
			// Alone in the round, the player is its top player. The end-of-round screen shows the result; its arrow turns to
			// the scoreboard, its quit button goes to the main menu.
			Assert.True(game.DumpUntil("RoundState [UILabel \"VICTORY\"]"), game.Output);
			game.Send("click EndOfRoundScreen(Clone)/MainArrowRight");
			Assert.True(game.DumpUntil("Scoreboard(Clone) [UI_InGameScoreboard]"), game.Output);
			game.Send("dump Scoreboard(Clone)/Panes/TopPane/Row1");
			Assert.True(game.WaitFor("PlayerNameText [TextMesh \"Veteran\"]"), game.Output);
			int mark = game.Output.Length;
			game.Send("click EndOfRoundScreen(Clone)/QuitButton");
			for (int i = 0; i < 30 && game.Output.IndexOf("Name [TextMesh \"Veteran\"]", mark) < 0; i++) { game.Send("dump"); System.Threading.Thread.Sleep(1000); }
			Assert.True(game.Output.IndexOf("Name [TextMesh \"Veteran\"]", mark) > 0, game.Output);
			// Leaving removes the round's context, whose removal command runs.
			Assert.DoesNotContain("InjectionException", game.Output.Substring(mark));
		}, "--lobbyCountdown", "2", "--mapVoteSeconds", "0", "--roundSeconds", "3", "--lobbyFillers", "0");
	}

	[Fact]
	public void ACustomGameIsHostedOnTheChosenMapAndJoined()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.OpenModeSelection();
			game.Send("click GameModeSelection(Clone)/Panel/Custom");
			Assert.True(game.DumpUntil("CustomMapDialog(Clone) [CustomMapDialog]"), game.Output);
			game.Send("click CustomMapDialog(Clone)/Maps/Courtyard");
			game.Send("click CustomMapDialog(Clone)/Play");
			Assert.True(game.WaitFor("GameSession: Session Info [Map=courtyard][GameType=DeathMatch][DisplayName=Custom Deathmatch]"), game.Output);
			Assert.True(game.WaitFor("TwitchClient: OnOperationResponse OpCode.JoinSession.  ReturnCode=0"), game.Output);
		});
	}

	[Fact]
	public void TheLobbysFillerIsARemotePlayerOfTheRound()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.PlayOnline();
			// Registered, the remote player has its nameplate in the HUD's world overlay.
			game.Seen("dump SessionUIRoot(Clone)/HUD/WorldOverlay", @"Nameplate.*\n\s*Name.*\n\s*Text.*""Filler1""");
		}, "--lobbyCountdown", "1", "--mapVoteSeconds", "0", "--killSeconds", "0");
	}

	// In a round, the minimap's zoom-in key ([) brings the map closer: its scale grows by a step and is kept.
	[Fact]
	public void TheMinimapsZoomInKeyEnlargesTheMap()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.PlayOnline();
			Assert.True(game.WaitFor("Received RoundStateUpdate newState = Playing"), game.Output);
			game.Send("key LeftBracket");
			Assert.Matches("\"Minimap Zoom\": 1\\.1", game.QuitAndReadPrefs());
		}, "--lobbyCountdown", "1", "--mapVoteSeconds", "0", "--killSeconds", "0");
	}

	[Fact]
	public void AFillerKillsThePlayerWhoSeesTheDeathScreenAndRespawns()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.PlayOnline();
			Assert.True(game.DumpUntil("KillerField [UILabel \"Filler1\"]"), game.Output);
			Assert.Contains("Victim [TextMeshProUGUI \"Veteran\"]", game.Output);
			game.Send("click DeathScreen(Clone)/RespawnButton");
			Assert.True(game.DumpUntil("Label (inactive) [UILabel \"RESPAWNING\"]"), game.Output);
			// At the round's end the scoreboard counts the kill for the filler and the death for the player.
			Assert.True(game.DumpUntil("RoundState [UILabel \"DEFEAT\"]"), game.Output);
			game.Send("click EndOfRoundScreen(Clone)/MainArrowRight");
			game.Seen("dump Scoreboard(Clone)/Panes/TopPane", "\"Filler1\"\\][\\s\\S]*?DeathsText \\[TextMesh \"0\"\\][^\\n]*\\n\\s*KillsText \\[TextMesh \"1\"\\]"
				+ "[\\s\\S]*?\"Veteran\"\\][\\s\\S]*?DeathsText \\[TextMesh \"1\"\\][^\\n]*\\n\\s*KillsText \\[TextMesh \"0\"\\]");
		}, "--lobbyCountdown", "1", "--mapVoteSeconds", "0", "--killSeconds", "1", "--roundSeconds", "10");
	}

	// Two players who enter a round together: each is shown the other (and the filler) once.
	[Fact]
	public void TwoPlayersWhoEnterARoundTogetherEachSeeTheOtherOnce()
	{
		GameProcess.WithServers(() =>
		{
			using GameProcess veteran = GameProcess.AtTheMainMenu(GameProcess.Veteran), rookie = GameProcess.AtTheMainMenu(GameProcess.Rookie);
			veteran.PlayOnline();
			rookie.PlayOnline();
			foreach ((GameProcess game, string other) in new[] { (veteran, "Rookie"), (rookie, "Veteran") })
			{
				game.Seen("dump Server Objects", "RemotePlayer - " + other + " \\[[\\s\\S]*LocalPlayer\\(Clone\\) \\[");
				string players = game.Seen("dump Server Objects/Remote Players", "^Remote Players\\n(?:[ \\t]+[^\\n]*\\n)*").Value;
				Assert.Equal(new[] { "Filler1", other }, Regex.Matches(players, "^  RemotePlayer - (\\S+) \\[", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
				Assert.DoesNotContain("An item with the same key", game.Output);
			}
		}, "--lobbyCountdown", "4", "--mapVoteSeconds", "0", "--killSeconds", "0");
	}

	[Fact]
	public void ATeamLobbyPutsThePlayersInTeamsAndItsMapVotePicksTheMap()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.OpenModeSelection();
			game.Send("click GameModeSelection(Clone)/Panel/TeamDeathmatch");
			game.Seen("dump Lobby(Clone)/MapVote/ActiveVote/Tile1", @"MapName \[UILabel ""Rooftops""\]");
			game.Send("click Lobby(Clone)/MapVote/ActiveVote/Tile1");
			game.Seen("dump Lobby(Clone)/MapVote/ActiveVote/Tile1", @"VoteCount.*""1""\]");
			game.Seen("dump Lobby(Clone)/LobbyTeams/Teams/Red", @"PlayerName.*""Filler1""\]");
			game.Seen("dump Lobby(Clone)/LobbyTeams/Teams/Blue", @"PlayerName.*""Veteran""\]");
			Assert.True(game.WaitFor("GameSession: Session Info [Map=Rooftops][GameType=TEAM_DEATH_MATCH]"), game.Output);
		}, "--lobbyCountdown", "1", "--mapVoteSeconds", "5", "--killSeconds", "0");
	}
}
