using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class ShopTests
{
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" } };
	static readonly Dictionary<string, object> TutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };
	// The dump of the shop's item grid: its line and the indented lines under it.
	const string ShopItems = "^Items [^\\n]*\\n(?:[ \\t]+[^\\n]*\\n)*";

	[Fact]
	public void BuyingAnAvatarPartWithCoinsTakesItsPriceAndTheShopListsItAsOwned()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			int coins = int.Parse(Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"(\\d+)\"\\]").Groups[1].Value);
			game.Send("click NavBar(Clone)/Buttons/Shop");
			// The shop opens on avatar parts not owned yet, cheapest tier first; the first tile's details show its price.
			Seen(game, "dump Shop(Clone)/Inventory/ItemsPanel/Items", "ItemName \\[UILabel \"");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			Match details = Seen(game, "dump BodyPartDetails(Clone)", "BuyButton [^\\n]*\\n\\s*Label \\[UILabel \"(\\d+)\"\\][\\s\\S]*?Name \\[TextMesh \"([^\"]+)\"");
			int price = int.Parse(details.Groups[1].Value);
			string name = details.Groups[2].Value;
			Assert.InRange(price, 1, coins);
			Assert.Contains("ItemName [UILabel \"" + name + "\"]", Seen(game, "dump Shop(Clone)/Inventory/ItemsPanel/Items", ShopItems).Value);
			game.Send("click BodyPartDetails(Clone)/ShopButtons/BuyButton");
			game.Send("click SimpleDialog(Clone)/OkButton");
			Assert.NotNull(Seen(game, "dump NavBar(Clone)/Wallet", "Coins \\[TextMesh \"" + (coins - price) + "\"\\]"));
			// An owned item leaves the shop's list.
			Assert.DoesNotContain("ItemName [UILabel \"" + name + "\"]", Seen(game, "dump Shop(Clone)/Inventory/ItemsPanel/Items", ShopItems).Value);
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
