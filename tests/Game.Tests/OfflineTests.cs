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
}
