using Xunit;

public class LoginTests
{
	[Fact]
	public void LoginReachesTheMainMenuWithTheProfileFromTheHomeServer()
	{
		GameProcess.WithServers(() =>
		{
			using var game = GameProcess.Online(GameProcess.Veteran);
			Assert.True(game.WaitFor("HomeServerClient - Authenticated"), game.Output);
			Assert.True(game.DumpUntil("Name [TextMesh \"Veteran\"]"), game.Output);
			Assert.Contains("Coins [TextMesh \"12500\"]", game.Output);
			Assert.Contains("Gold [TextMesh \"340\"]", game.Output);
		});
	}

	[Fact]
	public void VersionMismatchStopsTheLoginWithUpdateRequired()
	{
		GameProcess.WithServers(() =>
		{
			using var game = GameProcess.Online(GameProcess.Veteran);
			Assert.True(game.WaitFor("Showing startup error overlay"), game.Output);
			game.Send("dump StartupErrorOverlay");
			Assert.True(game.WaitFor("Message [Text \"Update required"), game.Output);
			Assert.DoesNotContain("HomeServerClient - Authenticating", game.Output);
		}, "--version", "9.9.9");
	}
}
