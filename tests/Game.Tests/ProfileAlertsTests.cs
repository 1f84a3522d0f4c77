using System.Threading;
using Xunit;

public class ProfileAlertsTests
{
	// A home server message to all (the SystemToAll channel), here its notice as it stops, shows as an alert over the
	// screen for a few seconds of the game's clock.
	[Fact]
	public void TheHomeServersMessageToAllShowsAsAnAlert()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			StandInServers.Stop();
			for (int i = 0; i < 50 && !game.Output.Contains("  Label \"The server is shutting down.\""); i++)
			{
				game.Send("dump");
				Thread.Sleep(100);
			}
			Assert.Contains("  Label \"The server is shutting down.\"", game.Output);
		});
	}
}
