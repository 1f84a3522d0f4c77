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
			// Coins and gold come from the same dump as the name and belong to the Veteran
			// profile.
			Assert.Contains("Coins [TextMesh \"12500\"]", game.Output);
			Assert.Contains("Gold [TextMesh \"340\"]", game.Output);
		});
	}

	[Fact]
	public void TheMainMenusCameraTakesTheAngleOfEachScreen()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			// Each screen switches on its virtual camera (MainMenuSceneSetup's maps) and the last one off.
			game.Seen("dump MainMenuSceneSetup(Clone)/VirtualCameras", "^\\s*Home \\[CinemachineVirtualCamera\\]");
			game.Send("click NavBar(Clone)/Buttons/WeaponTree");
			// Home must appear inactive, above a WeaponTree camera that is switched on.
			game.Seen("dump MainMenuSceneSetup(Clone)/VirtualCameras", "^\\s*Home \\(inactive\\)[\\s\\S]*^\\s*WeaponTree \\[CinemachineVirtualCamera\\]");
		});
	}

	[Fact]
	public void VersionMismatchStopsTheLoginWithUpdateRequiredAgainOnRetry()
	{
		GameProcess.WithServers(() =>
		{
			using var game = GameProcess.Online(GameProcess.Veteran);
			Assert.True(game.WaitFor("Showing startup error overlay"), game.Output);
			game.Send("dump StartupErrorOverlay");
			Assert.True(game.WaitFor("Message [Text \"Update required"), game.Output);
			// Retry hides the overlay and checks the version again, which shows the same error with its buttons.
			game.Send("click StartupErrorOverlay/Buttons/Retry");
			game.Seen("dump StartupErrorOverlay", "^StartupErrorOverlay \\[StartupErrorOverlay\\]\\n[\\s\\S]*Message \\[Text \"Update required[\\s\\S]*^\\s*Retry \\[Button\\]");
			// With --version 9.9.9 the version check fails every time, so authentication never
			// starts.
			Assert.DoesNotContain("HomeServerClient - Authenticating", game.Output);
		}, "--version", "9.9.9");
	}
}
