using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class LoadoutTests
{
	// The tiles' names of a dumped tile table, in order.
	const string TileNames = "ItemName \\[UILabel \"([^\"]+)\"\\]";

	[Fact]
	public void EquippingAnOwnedWeaponPutsItInItsLoadoutSlot()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Seen("dump NavBar(Clone)/Name", "Veteran");
			game.Send("click NavBar(Clone)/Buttons/Loadout");
			// The overview shows the equipped weapons: primary, secondary, melee.
			Assert.Equal(new[] { "Assault Rifle", "Pistol", "Knife" }, Names(game.Seen("dump LoadoutOverview(Clone)/Weapons", "^Weapons [^\\n]*\\n(?:[ \\t]+[^\\n]*\\n)*").Value));
			game.Send("click Loadout(Clone)/ButtonBar/Weapons");
			// The Veteran also owns a rocket launcher, a secondary of the Devastator class.
			game.Send("click Categories/Table/005. Secondary");
			game.Seen("dump Inventory(Clone)/Categories", "004\\. Devastators");
			game.Send("click Categories/Table/004. Devastators");
			game.Seen("dump Inventory(Clone)/ItemsPanel/Items", "ItemName \\[UILabel \"Rocket Launcher\"\\]");
			game.Send("click Items/WeaponLoadoutTile(Clone)");
			game.Seen("dump WeaponDetails(Clone)", "WeaponName \\[TextMesh \"Rocket Launcher\"\\]");
			game.Send("click WeaponDetails(Clone)/LoadoutButtons/EquipButton");
			// The home server puts it in the secondary slot and sends the changed weapons back.
			game.Seen("dump LoadoutWeapons(Clone)/Loadout", "Assault Rifle[\\s\\S]*Rocket Launcher[\\s\\S]*Knife");
			game.Send("click Loadout(Clone)/ButtonBar/Overview");
			Assert.Equal(new[] { "Assault Rifle", "Rocket Launcher", "Knife" }, Names(game.Seen("dump LoadoutOverview(Clone)/Weapons", "^Weapons [^\\n]*\\n(?:[ \\t]+[^\\n]*\\n)*").Value));
		});
	}

	[Fact]
	public void EquippingABodyPartPreviewsItAndPutsItInItsSlot()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Send("click NavBar(Clone)/Buttons/Loadout");
			game.Seen("dump Loadout(Clone)/ButtonBar", "Character \\[");
			game.Send("click Loadout(Clone)/ButtonBar/Character");
			// The preview puts each part of the loadout in its own slot, the arms and hands beside the legs.
			game.Seen("dump CharacterPreview(Clone)/PlayerModelHolder", "Chest \\[[^\\n]*\\n\\s*Arms \\[[^\\n]*\\n\\s*Hands \\[[^\\n]*\\n\\s*Leg \\[");
			// The character view opens on the head slot and shows how full the inventory is.
			game.Seen("dump Inventory(Clone)/SizeLabel", "SizeLabel \\[UILabel \"\\(7/50\\)\"\\]");
			game.Seen("dump Inventory(Clone)/ItemsPanel/Items", "ItemName \\[UILabel \"Bandana\"\\]\\n\\s*DisabledReason \\[UILabel \"\"\\]");
			game.Send("click Items/ArmorLoadoutTile(Clone)");
			game.Seen("dump BodyPartDetails(Clone)", "Name \\[TextMesh \"Bandana\"\\]");
			game.Send("click BodyPartDetails(Clone)/LoadoutButtons/EquipButton");
			game.Seen("dump Inventory(Clone)/ItemsPanel/Items", "ItemName \\[UILabel \"Bandana\"\\]\\n\\s*DisabledReason \\[UILabel \"EQUIPPED\"\\]");
		});
	}

	[Fact]
	public void EquippingAnOwnedPwnPutsItInTheChosenSlot()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Send("click NavBar(Clone)/Buttons/Loadout");
			game.Seen("dump Loadout(Clone)/ButtonBar", "Pwns \\[");
			game.Send("click Loadout(Clone)/ButtonBar/Pwns");
			// The Veteran owns the Victory Dance; the brackets mark the first empty slot, where the equip puts it.
			game.Seen("dump Inventory(Clone)/ItemsPanel/Items", "ItemName \\[UILabel \"Victory Dance\"\\]");
			game.Send("click Items/PwnLoadoutTile(Clone)");
			game.Seen("dump PwnDetails(Clone)", "Name \\[TextMesh \"Victory Dance\"\\]");
			game.Send("click PwnDetails(Clone)/LoadoutButtons/EquipButton");
			game.Seen("dump LoadoutPwns(Clone)/Loadout", "^\\s*0 \\[PwnLoadoutTile\\][^\\n]*\\n[\\s\\S]*?ItemName \\[UILabel \"Victory Dance\"\\]");
		});
	}

	static string[] Names(string dump)
	{
		var names = new List<string>();
		foreach (Match m in Regex.Matches(dump, TileNames)) names.Add(m.Groups[1].Value);
		return names.ToArray();
	}
}
