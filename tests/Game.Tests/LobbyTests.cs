using System.Collections.Generic;
using Xunit;

public class LobbyTests
{
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" } };
	static readonly Dictionary<string, object> TutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };

	// From the main menu: PLAY, then any mode; the home server's matchmaking sends the player to a lobby.
	static GameProcess PlayOnline()
	{
		var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
		Assert.True(game.DumpUntil("Name [TextMesh \"Veteran\"]"), game.Output);
		game.Send("click NavBar(Clone)/Buttons/Play");
		Assert.True(game.DumpUntil("GameModeSelection(Clone) [CustomGameDialog]"), game.Output);
		game.Send("click GameModeSelection(Clone)/Panel/AnyMode");
		return game;
	}

	[Fact]
	public void QuickMatchJoinsALobbyThatShowsThePlayersAndCountsDown()
	{
		StandInServers.Start(new[] { "--webPort", "0", "--lobbyCountdown", "30" });
		try
		{
			using var game = PlayOnline();
			Assert.True(game.WaitFor("Lobby: Received LobbyInfoResponse. Player Count = 2 ChosenMap: Warehouse 1"), game.Output);
			Assert.True(game.DumpUntil("TopRightText2 [UILabel \"0:2"), game.Output);
			game.Send("dump Lobby(Clone)/WaitingForPlayers");
			Assert.True(game.WaitFor("PlayerName [UILabel \"Filler1\"]"), game.Output);
			Assert.True(game.WaitFor("PlayerName [UILabel \"Veteran\"]"), game.Output);
			Assert.Contains("SubtitleText [UILabel \"Deathmatch\"]", game.Output);
		}
		finally
		{
			StandInServers.Stop();
		}
	}

	[Fact]
	public void TheLobbyHandsOverToTheGameServerWhichRunsTheRound()
	{
		StandInServers.Start(new[] { "--webPort", "0", "--lobbyCountdown", "2", "--roundSeconds", "3" });
		try
		{
			using var game = PlayOnline();
			Assert.True(game.WaitFor("GameSession: Session Info [Map=Warehouse][GameType=DeathMatch]"), game.Output);
			Assert.True(game.WaitFor("TwitchClient: OnOperationResponse OpCode.JoinSession.  ReturnCode=0"), game.Output);
			Assert.True(game.WaitFor("Received RoundStateUpdate newState = Playing Duration: 3"), game.Output);
			Assert.True(game.WaitFor("Received RoundStateUpdate newState = Shutdown"), game.Output);
			// The end-of-round screen shows the result; its arrow turns to the scoreboard, its quit button goes to the main menu.
			Assert.True(game.DumpUntil("RoundState [UILabel \"VICTORY\"]"), game.Output);
			game.Send("click EndOfRoundScreen(Clone)/MainArrowRight");
			Assert.True(game.DumpUntil("Scoreboard(Clone) [UI_InGameScoreboard]"), game.Output);
			game.Send("dump Scoreboard(Clone)/Panes/TopPane/Row1");
			Assert.True(game.WaitFor("PlayerNameText [TextMesh \"Veteran\"]"), game.Output);
			int mark = game.Output.Length;
			game.Send("click EndOfRoundScreen(Clone)/QuitButton");
			for (int i = 0; i < 30 && game.Output.IndexOf("Name [TextMesh \"Veteran\"]", mark) < 0; i++) { game.Send("dump"); System.Threading.Thread.Sleep(1000); }
			Assert.True(game.Output.IndexOf("Name [TextMesh \"Veteran\"]", mark) > 0, game.Output);
		}
		finally
		{
			StandInServers.Stop();
		}
	}
}
