using Xunit;

public class OfflineTests
{
	[Fact]
	public void GunRangeFromTheNavBarStartsTheOfflineSessionWithTheLocalPlayer()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Send("click NavBar(Clone)/Buttons/GunRange");
			game.Send("wait 10");
			game.Send("click SimpleDialog(Clone)/OkButton");
			Assert.True(game.WaitFor("OfflineGameSession: Level Loaded, Joining Session"), game.Output);
			Assert.True(game.DumpUntil("LocalPlayer(Clone) [LocalPlayer]"), game.Output);
		});
	}

	[Fact]
	public void SinglePlayerAgainstBotsFromTheModeSelectionStartsTheAiSession()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Send("click NavBar(Clone)/Buttons/Play");
			Assert.True(game.DumpUntil("GameModeSelection(Clone) [CustomGameDialog]"), game.Output);
			game.Send("click GameModeSelection(Clone)/Panel/Exploration");
			Assert.True(game.DumpUntil("SPModeDialog(Clone) [SPModeDialog]"), game.Output);
			game.Send("click SPModeDialog(Clone)/Modes/Annihilator");
			game.Send("click SPModeDialog(Clone)/Maps/Slums");
			game.Send("click SPModeDialog(Clone)/Play");
			Assert.True(game.WaitFor("AiGameSession: Loading Level DM-Slums"), game.Output);
		});
	}

	[Fact]
	public void TheEditorSessionOnALevelHasTheDefaultLoadoutThrowsAGrenadeAndOpensItsPauseScreen()
	{
		// Any scene but the start's begins the editor session, signed in as the default account.
		using var game = new GameProcess(null, null, "--scene", "Graveyard");
		Assert.True(game.DumpUntil("weap-grenade [WeaponScript]"), game.Output);
		game.Send("key E");
		game.Seen("dump FragGrenade(Clone)", "^FragGrenade\\(Clone\\) \\[ProjectileImposter\\] \\[OfflineSessionGrenade\\]");
		game.Send("key Escape");
		game.Seen("dump PauseScreen(Clone)/Center", "PauseText \\[TextMesh \"Paused\"\\][\\s\\S]*ResumeButton \\[UIButton\\] \\[BoxCollider\\] \\[UIEventListener\\]");
		game.Send("wait 20");
		game.Send("click PauseScreen(Clone)/Center/ResumeButton");
		game.Seen("dump PauseScreen(Clone)", "^PauseScreen\\(Clone\\) \\(inactive\\)");
	}
}
