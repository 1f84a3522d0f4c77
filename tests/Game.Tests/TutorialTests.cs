using System.Collections.Generic;
using Xunit;

public class TutorialTests
{
	// A Steam user the seed file does not know: the home server gives it the starting profile, whose tutorial flags are set.
	static readonly Dictionary<string, string> Newcomer = new Dictionary<string, string> { { "STEAM_USER_ID", "76561199999990001" }, { "STEAM_USER_NAME", "Newcomer" } };

	[Fact]
	public void ANewAccountsWeaponTreeTutorialStartsOnTheMainMenuAndResearchesTheArbitersLevel2()
	{
		GameProcess.OnTheMainMenu(Newcomer, game =>
		{
			// The first step points at the nav bar's weapon tree button; its copy above the scrim opens the tree.
			game.Seen("dump UITutorialDialog(Clone)", "WeaponTree\\(Clone\\) \\[NavBarButton\\][\\s\\S]*\"Open the weapon tree to get new weapons.\"");
			game.Send("click UITutorialDialog(Clone)/Targets/WeaponTree(Clone)");
			game.Seen("dump UITutorialDialog(Clone)/Dialog", "\"This is the weapon tree.");
			game.Send("click UITutorialDialog(Clone)/Dialog/OkButton");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "Categories\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Dialog/OkButton");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "Arbiter\\(Clone\\) \\[WeaponTreeHighLevelNode\\][\\s\\S]*\"Click this weapon\"");
			game.Send("click UITutorialDialog(Clone)/Targets/Arbiter(Clone)");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "Nodes\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Dialog/OkButton");
			// The level 2 node's buy button; the tutorial researches that node (free) on the home server.
			game.Seen("dump UITutorialDialog(Clone)/Targets", "WeaponTreeMidLevelNodeLevel2\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Targets/WeaponTreeMidLevelNodeLevel2(Clone)/BuyButton");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "WeaponNode\\(Clone\\)");
			game.Seen("dump WeaponTreeMidLevel(Clone)/Nodes/WeaponTreeMidLevelNodeLevel2/BuyButton", "Cost \\[TextMesh \"100\"\\]");
		});
	}

	[Fact]
	public void ANewAccountsCraftingTutorialLeadsThroughItsFreeFirstCraft()
	{
		GameProcess.OnTheMainMenu(Newcomer, game =>
		{
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"500\"\\]");
			game.Send("click NavBar(Clone)/Buttons/Crafting");
			game.Seen("dump UITutorialDialog(Clone)/Dialog", "Text \\[TextMesh \"Welcome to the crafting machine!");
			game.Send("click UITutorialDialog(Clone)/Dialog/OkButton");
			// Each step shows a copy of its target above the scrim; clicking it acts on the original and goes on.
			game.Seen("dump UITutorialDialog(Clone)/Targets", "ItemName \\[UILabel \"Cap\"\\][\\s\\S]*\"Pick this part as your base\"");
			game.Send("click UITutorialDialog(Clone)/Targets/ArmorLoadoutTile(Clone)(Clone)");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "ItemName \\[UILabel \"Bandana\"\\][\\s\\S]*\"Pick this part to fuse into the base\"");
			game.Send("click UITutorialDialog(Clone)/Targets/ArmorLoadoutTile(Clone)(Clone)");
			game.Seen("dump Machine(Clone)/ComponentPanel/BaseItemTile", "ItemName \\[UILabel \"Cap\"\\]");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "CharmOne\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Targets/CharmOne(Clone)/CoinButton");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "CharmTwo\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Targets/CharmTwo(Clone)/CoinButton");
			game.Seen("dump UITutorialDialog(Clone)/Dialog", "\"Your first craft is on us: no coins needed.\"");
			game.Send("click UITutorialDialog(Clone)/Dialog/OkButton");
			game.Seen("dump UITutorialDialog(Clone)/Targets", "CraftButton\\(Clone\\)");
			game.Send("click UITutorialDialog(Clone)/Targets/CraftButton(Clone)");
			// The home server's tutorial craft: the bandana fused into the cap, which gains a level, for no coins.
			game.Seen("dump ResultDialog(Clone)", "ItemName \\[TextMesh \"Cap\"\\][^\\n]*\\n\\s*Tier \\[TextMesh \"Tier 1 - Level 2\"\\]");
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"500\"\\]");
		});
	}
}
