using System.Text.RegularExpressions;
using Xunit;

public class ShopTests
{
	// The dump of an item grid (the shop's, the loadout's): its line and the indented lines under it.
	const string ShopItems = "^Items [^\\n]*\\n(?:[ \\t]+[^\\n]*\\n)*";

	[Fact]
	public void BuyingAnAvatarPartWithCoinsTakesItsPriceAndTheShopListsItAsOwned()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			int coins = int.Parse(game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"(\\d+)\"\\]").Groups[1].Value);
			game.Send("click NavBar(Clone)/Buttons/Shop");
			// The shop opens on avatar parts not owned yet, cheapest tier first; the first tile's details show its price.
			game.Seen("dump Shop(Clone)/Inventory/ItemsPanel/Items", "ItemName \\[UILabel \"");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			Match details = game.Seen("dump BodyPartDetails(Clone)", "BuyButton [^\\n]*\\n\\s*Label \\[UILabel \"(\\d+)\"\\][\\s\\S]*?Name \\[TextMesh \"([^\"]+)\"");
			int price = int.Parse(details.Groups[1].Value);
			string name = details.Groups[2].Value;
			Assert.InRange(price, 1, coins);
			Assert.Contains("ItemName [UILabel \"" + name + "\"]", game.Seen("dump Shop(Clone)/Inventory/ItemsPanel/Items", ShopItems).Value);
			game.Send("click BodyPartDetails(Clone)/ShopButtons/BuyButton");
			game.Send("click SimpleDialog(Clone)/OkButton");
			Assert.NotNull(game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"" + (coins - price) + "\"\\]"));
			// An owned item leaves the shop's list.
			Assert.DoesNotContain("ItemName [UILabel \"" + name + "\"]", game.Seen("dump Shop(Clone)/Inventory/ItemsPanel/Items", ShopItems).Value);
		});
	}

	[Fact]
	public void SellingAnAvatarPartPaysAThirdOfItsPriceAndTakesItFromTheInventory()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12500\"\\]");
			game.Send("click NavBar(Clone)/Buttons/Loadout");
			game.Seen("dump Loadout(Clone)/ButtonBar", "Character \\[");
			game.Send("click Loadout(Clone)/ButtonBar/Character");
			// The bandana (150 coins) is the head slot's first part; it is not equipped, so it can be sold for 45.
			game.Seen("dump Inventory(Clone)/ItemsPanel/Items", "ItemName \\[UILabel \"Bandana\"\\]");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			game.Seen("dump BodyPartDetails(Clone)", "Name \\[TextMesh \"Bandana\"\\]");
			game.Send("click BodyPartDetails(Clone)/LoadoutButtons/SellButton");
			game.Send("click SimpleDialog(Clone)/OkButton");
			game.Seen("dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"12545\"\\]");
			game.Seen("dump Inventory(Clone)/SizeLabel", "\"\\(6/50\\)\"");
			Assert.DoesNotContain("\"Bandana\"", game.Seen("dump Inventory(Clone)/ItemsPanel/Items", ShopItems).Value);
		});
	}

	[Fact]
	public void AnItemDearerThanTheGoldHeldOffersGoldWhosePurchaseStaysUnpaid()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Seen("dump NavBar(Clone)/Wallet", "Gold \\[TextMesh \"340\"\\]");
			game.Send("click NavBar(Clone)/Buttons/Shop");
			game.Seen("dump Shop(Clone)/Inventory/Categories", "003\\. Chest");
			game.Send("click Table/003. Chest");
			// The armored vest (600 coins) comes first; once bought, the Golden Vest (500 gold) does.
			game.Seen("dump Shop(Clone)/Inventory/ItemsPanel/Items", "\"Armored Vest\"");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			game.Seen("dump BodyPartDetails(Clone)", "Name \\[TextMesh \"Armored Vest\"\\]");
			game.Send("click BodyPartDetails(Clone)/ShopButtons/BuyButton");
			game.Send("click SimpleDialog(Clone)/OkButton");
			game.Seen("dump Shop(Clone)/Inventory/ItemsPanel/Items", "^Items [^\\n]*\\n(?![\\s\\S]*Armored Vest)[\\s\\S]*\"Golden Vest\"");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			game.Seen("dump BodyPartDetails(Clone)", "Name \\[TextMesh \"Golden Vest\"\\]");
			game.Send("click BodyPartDetails(Clone)/ShopButtons/BuyButton");
			game.Seen("dump BuyGoldDialog(Clone)", "Row 550 Gold");
			game.Send("click Row 550 Gold/BuyButton");
			// The purchase is the host page's (nothing pays here); the vest's confirmation follows and the home server
			// refuses it for want of gold.
			Assert.True(game.WaitFor("ExternalCall: ShowPurchasePanel"), game.Output);
			game.Seen("dump SimpleDialog(Clone)/Body", "\"Buy Golden Vest\\?\"");
			game.Send("click SimpleDialog(Clone)/OkButton");
			Assert.True(game.WaitFor("OpResponse[BuyAvatarPart] - -1"), game.Output);
			game.Seen("dump NavBar(Clone)/Wallet", "Gold \\[TextMesh \"340\"\\]");
		});
	}
}
