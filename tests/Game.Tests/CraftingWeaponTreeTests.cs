using Xunit;

public class CraftingWeaponTreeTests
{
	[Fact]
	public void CraftingFusesTheSacrificeIntoTheBasePartForItsCoins()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12500\"\\]");
			game.Send("click NavBar(Clone)/Buttons/Crafting");
			// The head slot's colours filter the craftable parts: the blue cap (level 2) goes in as the base, the green
			// bandana as the sacrifice; the machine then shows the coins of GameSettings.Crafting (100 a tier + half).
			game.Seen("dump Crafting(Clone)/Inventory/TreeView", "002\\. Blue");
			game.Send("click Table/002. Blue");
			game.Seen("dump Crafting(Clone)/Inventory/Panel/Items", "ItemName \\[UILabel \"Cap\"\\]");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			game.Seen("dump Machine(Clone)/ComponentPanel/BaseItemTile", "ItemName \\[UILabel \"Cap\"\\]");
			game.Send("click Table/005. Green");
			game.Seen("dump Crafting(Clone)/Inventory/Panel/Items", "ItemName \\[UILabel \"Bandana\"\\]");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			game.Seen("dump Machine(Clone)/Prices", "Coins \\[TextMesh \"150\"\\]");
			game.Send("click Machine(Clone)/CraftButton");
			game.Seen("dump ResultDialog(Clone)", "ItemName \\[TextMesh \"Cap\"\\][^\\n]*\\n\\s*Tier \\[TextMesh \"Tier 1 - Level 3\"\\]");
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12350\"\\]");
		});
	}

	[Fact]
	public void TheWeaponTreeResearchesANodeForTheWeaponsXPAndUnlocksItForItsCoins()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12500\"\\]");
			game.Send("click NavBar(Clone)/Buttons/WeaponTree");
			game.Seen("dump WeaponTreeHighLevel(Clone)/Tiles", "^\\s*Assault Rifle \\[WeaponTreeHighLevelNode\\]");
			// The rifle's tree: its node 1 is unlocked, so the scope below it (node 2) can be researched for 1000 of the rifle's 1200 XP.
			game.Send("click Tiles/Assault Rifle");
			game.Seen("dump WeaponTreeMidLevel(Clone)/Wallet", "WXP \\[TextMesh \"1200\"\\]");
			game.Seen("dump Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton", "Cost \\[TextMesh \"1000\"\\]");
			game.Send("click Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton");
			game.Seen("dump SimpleDialog(Clone)/Body", "\"Research Scope\\?\"");
			game.Send("click SimpleDialog(Clone)/OkButton");
			// Researched: the rifle's XP paid for it and the scope now asks for its 300 coins.
			game.Seen("dump WeaponTreeMidLevel(Clone)/Wallet", "WXP \\[TextMesh \"200\"\\]");
			game.Seen("dump Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton", "Cost \\[TextMesh \"300\"\\]");
			game.Send("click Nodes/WeaponTreeMidLevelNodeMod(Clone)/BuyButton");
			game.Seen("dump SimpleDialog(Clone)/Body", "\"Unlock Scope\\?\"");
			game.Send("click SimpleDialog(Clone)/OkButton");
			game.Seen("dump WeaponTreeMidLevel(Clone)/Wallet", "Coins \\[TextMesh \"12200\"\\]");
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12200\"\\]");
		});
	}
}
