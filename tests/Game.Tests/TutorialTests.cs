using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class TutorialTests
{
	// A Steam user the seed file does not know: the home server gives it the starting profile, whose tutorial flags are set.
	static readonly Dictionary<string, string> Newcomer = new Dictionary<string, string> { { "STEAM_USER_ID", "76561199999990001" }, { "STEAM_USER_NAME", "Newcomer" } };
	static readonly Dictionary<string, object> GameplayTutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };

	[Fact]
	public void ANewAccountsCraftingTutorialLeadsThroughItsFreeFirstCraft()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(GameplayTutorialDone, Newcomer, "-server", StandInServers.WebUrl);
			Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"500\"\\]");
			game.Send("click NavBar(Clone)/Buttons/Crafting");
			Seen(game, "dump UITutorialDialog(Clone)/Dialog", "Text \\[TextMesh \"Welcome to the crafting machine!");
			game.Send("click UITutorialDialog(Clone)/Dialog/OkButton");
			// Each step shows a copy of its target above the scrim; clicking it acts on the original and goes on.
			Seen(game, "dump UITutorialDialog(Clone)/Targets", "ItemName \\[UILabel \"Cap\"\\][\\s\\S]*\"Pick this part as your base\"");
			game.Send("click UITutorialDialog(Clone)/Targets/ArmorLoadoutTile(Clone)(Clone)");
			Seen(game, "dump UITutorialDialog(Clone)/Targets", "ItemName \\[UILabel \"Bandana\"\\][\\s\\S]*\"Pick this part to fuse into the base\"");
			game.Send("click UITutorialDialog(Clone)/Targets/ArmorLoadoutTile(Clone)(Clone)");
			Seen(game, "dump Machine(Clone)/ComponentPanel/BaseItemTile", "ItemName \\[UILabel \"Cap\"\\]");
			Seen(game, "dump UITutorialDialog(Clone)/Targets", "CharmOne\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Targets/CharmOne(Clone)/CoinButton");
			Seen(game, "dump UITutorialDialog(Clone)/Targets", "CharmTwo\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Targets/CharmTwo(Clone)/CoinButton");
			Seen(game, "dump UITutorialDialog(Clone)/Dialog", "\"Your first craft is on us: no coins needed.\"");
			game.Send("click UITutorialDialog(Clone)/Dialog/OkButton");
			Seen(game, "dump UITutorialDialog(Clone)/Targets", "CraftButton\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Targets/CraftButton(Clone)");
			// The home server's tutorial craft: the bandana fused into the cap, which gains a level, for no coins.
			Seen(game, "dump ResultDialog(Clone)", "ItemName \\[TextMesh \"Cap\"\\][^\\n]*\\n\\s*Tier \\[TextMesh \"Tier 1 - Level 2\"\\]");
			Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"500\"\\]");
		}
		finally
		{
			StandInServers.Stop();
		}
	}

	// Sends the command once a second until what it prints matches; fails after a minute.
	static void Seen(GameProcess game, string command, string pattern)
	{
		for (int i = 0; i < 60; i++)
		{
			int from = game.Output.Length;
			game.Send(command);
			Thread.Sleep(1000);
			if (Regex.IsMatch(game.Output.Substring(from), pattern, RegexOptions.Multiline)) return;
		}
		Assert.Fail("never saw /" + pattern + "/ after '" + command + "':\n" + game.Output);
	}
}
