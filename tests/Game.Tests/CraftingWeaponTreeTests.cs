using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class CraftingWeaponTreeTests
{
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" } };
	static readonly Dictionary<string, object> TutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };

	[Fact]
	public void CraftingFusesTheSacrificeIntoTheBasePartForItsCoins()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12500\"\\]");
			game.Send("click NavBar(Clone)/Buttons/Crafting");
			// The head slot's colours filter the craftable parts: the blue cap (level 2) goes in as the base, the green
			// bandana as the sacrifice; the machine then shows the coins of GameSettings.Crafting (100 a tier + half).
			Seen(game, "dump Crafting(Clone)/Inventory/TreeView", "002\\. Blue");
			game.Send("click Table/002. Blue");
			Seen(game, "dump Crafting(Clone)/Inventory/Panel/Items", "ItemName \\[UILabel \"Cap\"\\]");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			Seen(game, "dump Machine(Clone)/ComponentPanel/BaseItemTile", "ItemName \\[UILabel \"Cap\"\\]");
			game.Send("click Table/005. Green");
			Seen(game, "dump Crafting(Clone)/Inventory/Panel/Items", "ItemName \\[UILabel \"Bandana\"\\]");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			Seen(game, "dump Machine(Clone)/Prices", "Coins \\[TextMesh \"150\"\\]");
			game.Send("click Machine(Clone)/CraftButton");
			Seen(game, "dump ResultDialog(Clone)", "ItemName \\[TextMesh \"Cap\"\\][^\\n]*\\n\\s*Tier \\[TextMesh \"Tier 1 - Level 3\"\\]");
			Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12350\"\\]");
		}
		finally
		{
			StandInServers.Stop();
		}
	}

	[Fact]
	public void TheWeaponTreeResearchesANodeForTheWeaponsXPAndUnlocksItForItsCoins()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12500\"\\]");
			game.Send("click NavBar(Clone)/Buttons/WeaponTree");
			Seen(game, "dump WeaponTreeHighLevel(Clone)/Tiles", "^\\s*Assault Rifle \\[WeaponTreeHighLevelNode\\]");
			// The rifle's tree: its node 1 is unlocked, so the scope below it (node 2) can be researched for 1000 of the rifle's 1200 XP.
			game.Send("click Tiles/Assault Rifle");
			Seen(game, "dump WeaponTreeMidLevel(Clone)/Wallet", "WXP \\[TextMesh \"1200\"\\]");
			Seen(game, "dump Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton", "Cost \\[TextMesh \"1000\"\\]");
			game.Send("click Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton");
			Seen(game, "dump SimpleDialog(Clone)/Body", "\"Research Scope\\?\"");
			game.Send("click SimpleDialog(Clone)/OkButton");
			// Researched: the rifle's XP paid for it and the scope now asks for its 300 coins.
			Seen(game, "dump WeaponTreeMidLevel(Clone)/Wallet", "WXP \\[TextMesh \"200\"\\]");
			Seen(game, "dump Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton", "Cost \\[TextMesh \"300\"\\]");
			game.Send("click Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton");
			Seen(game, "dump SimpleDialog(Clone)/Body", "\"Unlock Scope\\?\"");
			game.Send("click SimpleDialog(Clone)/OkButton");
			Seen(game, "dump WeaponTreeMidLevel(Clone)/Wallet", "Coins \\[TextMesh \"12200\"\\]");
			Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12200\"\\]");
		}
		finally
		{
			StandInServers.Stop();
		}
	}

	// Sends the command once a second until what it prints matches; fails after a minute.
	static Match Seen(GameProcess game, string command, string pattern)
	{
		for (int i = 0; i < 60; i++)
		{
			int from = game.Output.Length;
			game.Send(command);
			Thread.Sleep(1000);
			Match m = Regex.Match(game.Output.Substring(from), pattern, RegexOptions.Multiline);
			if (m.Success) return m;
		}
		Assert.Fail("never saw /" + pattern + "/ after '" + command + "':\n" + game.Output);
		return null;
	}
}
