using Xunit;

public class ProfileAlertsTests
{
	// The nav bar's Profile opens the stats page, filled from the home server's GetStats answer: the stats as the server
	// holds them now, not the copy the client got at sign-in.
	[Fact]
	public void TheProfilePageShowsTheStatsTheHomeServerHolds()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			StandInServers.ProfileWire(StandInServers.FindAccount(p => p.AccountName == "Veteran"), p => p.Stats.Gameplay.Plays++);
			game.Send("click NavBar(Clone)/Buttons/Profile");
			game.Seen("dump Profile(Clone)", "Plays \\[TextMesh \"43\"\\][\\s\\S]*Headshot \\[TextMesh \"75\"\\][\\s\\S]*Total \\[TextMesh \"310\"\\]");
		});
	}

	// A home server message to all (the SystemToAll channel), here its notice as it stops, shows as an alert over the
	// screen for a few seconds of the game's clock.
	[Fact]
	public void TheHomeServersMessageToAllShowsAsAnAlert()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			StandInServers.Stop();
			// A look at the screen every ten frames, over twice as long as the alert stays up.
			for (int i = 0; i < 60; i++) game.Send("wait 10\ndump");
			Assert.True(game.WaitFor("  Label \"The server is shutting down.\""), game.Output);
		});
	}
}
