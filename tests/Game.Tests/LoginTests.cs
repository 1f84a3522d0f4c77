using System.Collections.Generic;
using Xunit;

public class LoginTests
{
	// The seeded account of stubs/Servers/profiles.json, whose tutorials are done.
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" } };
	static readonly Dictionary<string, object> TutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };

	[Fact]
	public void LoginReachesTheMainMenuWithTheProfileFromTheHomeServer()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			Assert.True(game.WaitFor("HomeServerClient - Authenticated"), game.Output);
			Assert.True(game.DumpUntil("Name [TextMesh \"Veteran\"]"), game.Output);
			Assert.Contains("Coins [TextMesh \"12500\"]", game.Output);
			Assert.Contains("Gold [TextMesh \"340\"]", game.Output);
		}
		finally
		{
			StandInServers.Stop();
		}
	}

	[Fact]
	public void VersionMismatchStopsTheLoginWithUpdateRequired()
	{
		StandInServers.Start(new[] { "--webPort", "0", "--version", "9.9.9" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			Assert.True(game.WaitFor("Showing startup error overlay"), game.Output);
			game.Send("dump StartupErrorOverlay");
			Assert.True(game.WaitFor("Message [Text \"Update required"), game.Output);
			Assert.DoesNotContain("HomeServerClient - Authenticating", game.Output);
		}
		finally
		{
			StandInServers.Stop();
		}
	}
}
