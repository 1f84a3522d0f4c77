using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class LoadoutTests
{
	static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" } };
	static readonly Dictionary<string, object> TutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };
	// The tiles' names of a dumped tile table, in order.
	const string TileNames = "ItemName \\[UILabel \"([^\"]+)\"\\]";

	[Fact]
	public void EquippingAnOwnedWeaponPutsItInItsLoadoutSlot()
	{
		StandInServers.Start(new[] { "--webPort", "0" });
		try
		{
			using var game = new GameProcess(TutorialDone, Veteran, "-server", StandInServers.WebUrl);
			Seen(game, "dump NavBar(Clone)/Name", "Veteran");
			game.Send("click NavBar(Clone)/Buttons/Loadout");
			// The overview shows the equipped weapons: primary, secondary, melee.
			Assert.Equal(new[] { "Assault Rifle", "Pistol", "Knife" }, Names(Seen(game, "dump LoadoutOverview(Clone)/Weapons", "^Weapons [^\\n]*\\n(?:[ \\t]+[^\\n]*\\n)*").Value));
			game.Send("click Loadout(Clone)/ButtonBar/Weapons");
			// The Veteran also owns a rocket launcher, a secondary of the Devastator class.
			game.Send("click Categories/Table/005. Secondary");
			Seen(game, "dump Inventory(Clone)/Categories", "004\\. Devastators");
			game.Send("click Categories/Table/004. Devastators");
			Seen(game, "dump Inventory(Clone)/ItemsPanel/Items", "ItemName \\[UILabel \"Rocket Launcher\"\\]");
			game.Send("click Items/WeaponLoadoutTile(Clone)");
			Seen(game, "dump WeaponDetails(Clone)", "WeaponName \\[TextMesh \"Rocket Launcher\"\\]");
			game.Send("click WeaponDetails(Clone)/LoadoutButtons/EquipButton");
			// The home server puts it in the secondary slot and sends the changed weapons back.
			Seen(game, "dump LoadoutWeapons(Clone)/Loadout", "Assault Rifle[\\s\\S]*Rocket Launcher[\\s\\S]*Knife");
			game.Send("click Loadout(Clone)/ButtonBar/Overview");
			Assert.Equal(new[] { "Assault Rifle", "Rocket Launcher", "Knife" }, Names(Seen(game, "dump LoadoutOverview(Clone)/Weapons", "^Weapons [^\\n]*\\n(?:[ \\t]+[^\\n]*\\n)*").Value));
		}
		finally
		{
			StandInServers.Stop();
		}
	}

	static string[] Names(string dump)
	{
		var names = new List<string>();
		foreach (Match m in Regex.Matches(dump, TileNames)) names.Add(m.Groups[1].Value);
		return names.ToArray();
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
