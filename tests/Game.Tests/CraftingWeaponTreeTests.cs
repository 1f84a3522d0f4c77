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

	[Fact]
	public void ConvertingOXPGivesAsMuchGXPForItsGold()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			OpenTheRiflesTree(game);
			game.Send("click WeaponTreeMidLevel(Clone)/ConvertOXPButton");
			// The slider starts at half the Veteran's 150 OXP, at a gold each (GameSettings.OXPToGXPConversionCreditCost).
			game.Seen("dump XpConversionDialog(Clone)/CenterAnchor/DialogWindow", "LeftText \\[TextMesh \"75\"\\][\\s\\S]*CostText \\[TextMesh \"75\"\\]");
			game.Send("click DialogWindow/ConvertButton");
			game.Send("click SimpleDialog(Clone)/OkButton");
			game.Seen("dump NavBar(Clone)/Wallet", "Gold \\[TextMesh \"265\"\\][^\\n]*\\n\\s*GXP \\[TextMesh \"975\"\\][^\\n]*\\n\\s*OXP \\[TextMesh \"75\"\\]");
		});
	}

	[Fact]
	public void ABoughtSkinIsPutOnTakenOffAndAttachedAgainFromTheWeaponsDetails()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			OpenTheRiflesDetails(game);
			// The skins grid: the rifle's own look, then its Tiger Stripes for 400 coins, not yet bought.
			game.Seen("dump WeaponTreeDetailLevel(Clone)/SkinsGrid", "BuyButton \\[UIButton\\][^\\n]*\\n\\s*Cost \\[TextMesh \"400\"\\]");
			game.Send("click SkinsGrid/SkinTile(Clone)/BuyButton");
			game.Send("click SimpleDialog(Clone)/OkButton");
			// Bought and put on at once: its tile shows the active border.
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12100\"\\]");
			game.Seen("dump WeaponTreeDetailLevel(Clone)/SkinsGrid", "\\n\\s*ActiveBorder \\[UISprite\\]");
			// The rifle's own look takes the skin off; the skins' mod list attaches it again.
			game.Send("click SkinsGrid/SkinTile(Clone)");
			game.Seen("dump WeaponTreeDetailLevel(Clone)/SkinsGrid", "^SkinsGrid\\n(?![\\s\\S]*ActiveBorder \\[)");
			game.Send("click ModAnchorSkin/ModTile(Clone)");
			game.Send("click ModAnchorSkin/List/Fold/Table/ModTile(Clone)");
			game.Seen("dump WeaponTreeDetailLevel(Clone)/SkinsGrid", "\\n\\s*ActiveBorder \\[UISprite\\]");
		});
	}

	[Fact]
	public void RepairingAWeaponRestoresItsDurabilityForItsCoins()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			OpenTheRiflesDetails(game);
			// The rifle is at 80 of 100: 20 points at 2 coins each.
			game.Seen("dump DetailsOpen/Durability", "Percent \\[TextMesh \"80%\"\\][\\s\\S]*RepairCost \\[TextMesh \"40\"\\]");
			game.Send("click Durability/RepairButton");
			game.Seen("dump RepairDurabilityDialog(Clone)", "ItemName \\[UILabel \"Assault Rifle\"\\][\\s\\S]*Cost \\[TextMesh \"40\"\\]");
			game.Send("click RepairDurabilityDialog(Clone)/DialogWindow/RepairButton");
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12460\"\\]");
			game.Seen("dump DetailsOpen/Durability", "Percent \\[TextMesh \"100%\"\\]");
		});
	}

	// The weapon tree's page of the rifle.
	static void OpenTheRiflesTree(GameProcess game)
	{
		game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12500\"\\]");
		game.Send("click NavBar(Clone)/Buttons/WeaponTree");
		game.Seen("dump WeaponTreeHighLevel(Clone)/Tiles", "^\\s*Assault Rifle \\[WeaponTreeHighLevelNode\\]");
		game.Send("click Tiles/Assault Rifle");
		game.Seen("dump WeaponTreeMidLevel(Clone)/Wallet", "WXP \\[TextMesh \"1200\"\\]");
	}

	// The rifle's details: stats, durability, mods and skins.
	static void OpenTheRiflesDetails(GameProcess game)
	{
		OpenTheRiflesTree(game);
		game.Send("click WeaponTreeMidLevel(Clone)/WeaponNode");
		game.Seen("dump WeaponTreeDetailLevel(Clone)/DetailsOpen/WeaponName", "\"Assault Rifle\"");
	}
}
