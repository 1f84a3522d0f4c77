using System.Collections.Generic;
using Xunit;

public class StartupTests
{
	[Fact]
	public void StartReachesTheSteamLoginStateWithTheDataLoaded()
	{
		using var game = new GameProcess();
		// The login sequence that SteamLoginGameState dispatches starts with the region endpoint check.
		Assert.True(game.WaitFor("Checking region endpoint"), game.Output);
		string start = game.Output;
		// Only the output before the region check is searched for the error overlay.
		Assert.DoesNotContain("Showing startup error overlay", start.Substring(0, start.IndexOf("Checking region endpoint")));
		game.Send("dump");
		Assert.True(game.WaitFor("[LoadingOverlay] [LoadingOverlayMediator]"), game.Output);
	}

	[Fact]
	public void MissingGameDataShowsTheStartupError()
	{
		// Pointing the data file at a missing file makes loading fail.
		using var game = new GameProcess(new Dictionary<string, object> { { "QuickStart.LocDatafile", "missing-gameData.json" } });
		Assert.True(game.WaitFor("Showing startup error overlay"), game.Output);
		game.Send("dump StartupErrorOverlay");
		Assert.True(game.WaitFor("Message [Text \"Failed to load game data\"]"), game.Output);
		// The Exit button quits the game.
		game.Send("click StartupErrorOverlay/Buttons/Exit");
		Assert.True(game.WaitFor("Quitting with startup error button"), game.Output);
	}
}
