using System.Collections.Generic;
using Xunit;

public class OfflineTests
{
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" } };
	static readonly Dictionary<string, object> TutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };

	[Fact]
	public void GunRangeFromTheNavBarStartsTheOfflineSessionWithTheLocalPlayer()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			Assert.True(game.DumpUntil("Name [TextMesh \"Veteran\"]"), game.Output);
			game.Send("click NavBar(Clone)/Buttons/GunRange");
			game.Send("wait 10");
			game.Send("click SimpleDialog(Clone)/OkButton");
			Assert.True(game.WaitFor("OfflineGameSession: Level Loaded, Joining Session"), game.Output);
			Assert.True(game.DumpUntil("LocalPlayer(Clone) [LocalPlayer]"), game.Output);
		}
		finally
		{
			StandInServers.Stop();
		}
	}

	[Fact]
	public void SinglePlayerAgainstBotsFromTheModeSelectionStartsTheAiSession()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			Assert.True(game.DumpUntil("Name [TextMesh \"Veteran\"]"), game.Output);
			game.Send("click NavBar(Clone)/Buttons/Play");
			Assert.True(game.DumpUntil("GameModeSelection(Clone) [CustomGameDialog]"), game.Output);
			game.Send("click GameModeSelection(Clone)/Panel/Exploration");
			Assert.True(game.DumpUntil("SPModeDialog(Clone) [SPModeDialog]"), game.Output);
			game.Send("click SPModeDialog(Clone)/Modes/Annihilator");
			game.Send("click SPModeDialog(Clone)/Maps/Slums");
			game.Send("click SPModeDialog(Clone)/Play");
			Assert.True(game.WaitFor("AiGameSession: Loading Level DM-Slums"), game.Output);
		}
		finally
		{
			StandInServers.Stop();
		}
	}
}
