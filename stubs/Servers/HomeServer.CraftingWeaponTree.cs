// Stand-in server: the home server's crafting and weapon tree operations. A craft fuses a sacrifice part into a base part
// of the same slot for the coins (and lucky charm gold) that GameSettings.Crafting sets; research and unlock of a weapon
// node take the XP/GXP and the coins, gold and GXP of the node's definition. The changed parts of the profile go to the
// client as a ProfileChange event before the answer.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode) and Twitch.CraftAvatarResult's values.
	const byte OpCraftAvatar = 16, OpResearchWeaponNode = 35, OpUnlockWeaponNode = 46;
	const byte OpAttachWeaponMod = 4, OpRepairWeapon = 32, OpUnattachWeaponMod = 45;

	// The game's WeaponModCategory, in order: a mod's category travels as its position.
	static readonly string[] ModCategories = { "NONE", "Barrel", "Body", "Clip", "Grip", "Magazine", "PERIPHERAL", "SKILL", "Skin", "SPECIAL", "Scope", "Stock", "Tip" };
	const byte CraftSuccess = 0, CraftFoulPlay = 8, CraftIncompatible = 9;

	static JObject AvatarPartDef(string id)
	{
		return StandInServers.GameData["AvatarParts"] is JArray parts ? parts.OfType<JObject>().FirstOrDefault(p => (string)p["Id"] == id) : null;
	}

	// CraftAvatarRequest (DataContract): 0 = AvatarPartAIndex, 1 = AvatarPartBIndex, 2 = NumLuckyCharms, 3 = UseProtection.
	// CraftAvatarResponse (DataContract): 0 = Result, 1 = ResultItemIndex.
	static void CraftAvatar(ServerPeer peer, Account account, OperationRequest request)
	{
		Craft(peer, account, request, false);
	}

	// One craft (the crafting tutorial's when tutorial is set: its own op, no lucky charms, free, only while the account's
	// NeedsCraftingTutorial flag is set, and neither the parts' CanUseInCrafting nor the base part's maximum level checked).
	static void Craft(ServerPeer peer, Account account, OperationRequest request, bool tutorial)
	{
		byte op = tutorial ? OpCraftAvatarTutorial : OpCraftAvatar;
		int baseIndex = Convert.ToInt32(request[0]), sacrificeIndex = Convert.ToInt32(request[1]);
		int charms = 0, coinPerTier = 0, creditPerTier = 0;
		if (!tutorial)
		{
			charms = Math.Max(0, Convert.ToInt32(request[2] ?? 0));
			JObject crafting = (JObject)StandInServers.GameData["GameSettings"]["Crafting"];
			coinPerTier = (int?)crafting["CoinCostPerTier"] ?? 0;
			creditPerTier = (int?)crafting["LuckyCharmCreditCostPerTier"] ?? 0;
		}
		string refusal = null;
		byte result = CraftSuccess;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			string needs;
			if (tutorial && (!p.Tracking.Flags.TryGetValue("NeedsCraftingTutorial", out needs) || !string.Equals(needs, "True", StringComparison.OrdinalIgnoreCase)))
			{
				refusal = "The crafting tutorial is done";
				return;
			}
			ProfileData.AvatarPartData basePart, sacrifice;
			if (baseIndex == sacrificeIndex || !p.Avatar.PartsByIndex.TryGetValue(baseIndex, out basePart) || !p.Avatar.PartsByIndex.TryGetValue(sacrificeIndex, out sacrifice))
			{
				refusal = "No such parts";
				return;
			}
			JObject baseDef = AvatarPartDef(basePart.Id), sacrificeDef = AvatarPartDef(sacrifice.Id);
			if (baseDef == null || sacrificeDef == null || !tutorial && (!((bool?)baseDef["CanUseInCrafting"] ?? false) || !((bool?)sacrificeDef["CanUseInCrafting"] ?? false))
				|| (string)baseDef["BodySlot"] != (string)sacrificeDef["BodySlot"])
			{
				result = CraftIncompatible;
				return;
			}
			int maxLevel = Math.Max(1, (int?)baseDef["MaxLevel"] ?? 1);
			if (!tutorial)
			{
				if (basePart.Level >= maxLevel)
				{
					result = CraftFoulPlay;
					return;
				}
				// The client's own price (CraftingCalculator): the base part's tier and half the sacrifice's, and gold per charm.
				int baseTier = Math.Max(1, (int?)baseDef["Tier"] ?? 1), sacrificeTier = Math.Max(1, (int?)sacrificeDef["Tier"] ?? 1);
				int coins = coinPerTier * baseTier + coinPerTier * sacrificeTier / 2, credits = creditPerTier * baseTier * charms;
				if (coins > p.Currency.Coins) { refusal = "Not enough coins"; return; }
				if (credits > p.Currency.Credits) { refusal = "Not enough gold"; return; }
				p.Currency.Coins -= coins;
				p.Currency.Credits -= credits;
			}
			// The sacrifice is used up; the base part gains a level, and one more per lucky charm, up to its maximum.
			p.Avatar.PartsByIndex.Remove(sacrificeIndex);
			basePart.Level = Math.Min(maxLevel, basePart.Level + 1 + charms);
			basePart.DefenseValue = Math.Max(1, (int)Math.Ceiling(((float?)baseDef["DefenseStatMax"] ?? 1f) * basePart.Level / maxLevel));
			ProfileData.AvatarLoadoutData l = p.Avatar.Loadout;
			if (l.HeadSlotIndex == sacrificeIndex) l.HeadSlotIndex = baseIndex;
			if (l.ChestSlotIndex == sacrificeIndex) l.ChestSlotIndex = baseIndex;
			if (l.ArmSlotIndex == sacrificeIndex) l.ArmSlotIndex = baseIndex;
			if (l.HandSlotIndex == sacrificeIndex) l.HandSlotIndex = baseIndex;
			if (l.LegSlotIndex == sacrificeIndex) l.LegSlotIndex = baseIndex;
			changes = tutorial ? ChangeSet(p, ProfileAvatar) : ChangeSet(p, ProfileCurrency, ProfileAvatar);
		});
		Console.WriteLine("[home] " + (tutorial ? "tutorial craft " : "craft ") + baseIndex + "+" + sacrificeIndex + " by " + account.Profile.AccountName + ": " + (refusal ?? "result " + result));
		SendProfileChange(peer, op, refusal, changes, new Dictionary<byte, object> { { 0, result }, { 1, baseIndex } });
	}

	// ResearchWeaponNodeRequest (DataContract): 0 = WeaponID, 1 = NodeID. The node's WXP cost comes from the weapon's XP,
	// what the weapon lacks from GXP; the node is then researched (in the weapon's nodes, still locked).
	static void ResearchWeaponNode(ServerPeer peer, Account account, OperationRequest request)
	{
		WeaponNodeOperation(peer, account, request, OpResearchWeaponNode, (p, weapon, node) =>
		{
			if (weapon.Nodes.ContainsKey(node.Key)) return "The node is researched already";
			int wxp = (int?)node.Value["WXPCost"] ?? 0, fromXP = Math.Min(wxp, weapon.XP), gxp = wxp - fromXP;
			if (gxp > p.Currency.GXP) return "Not enough XP";
			weapon.XP -= fromXP;
			p.Currency.GXP -= gxp;
			weapon.Nodes[node.Key] = new ProfileData.WeaponNodeData { Id = node.Key, Unlocked = false };
			return null;
		});
	}

	// UnlockWeaponNodeRequest (DataContract): 0 = WeaponID, 1 = NodeID. The node's coins, gold and GXP are taken and the
	// node is marked unlocked.
	static void UnlockWeaponNode(ServerPeer peer, Account account, OperationRequest request)
	{
		WeaponNodeOperation(peer, account, request, OpUnlockWeaponNode, (p, weapon, node) =>
		{
			ProfileData.WeaponNodeData owned;
			if (weapon.Nodes.TryGetValue(node.Key, out owned) && owned.Unlocked) return "The node is unlocked already";
			int coins = (int?)node.Value["CoinCost"] ?? 0, credits = (int?)node.Value["CreditCost"] ?? 0, gxp = (int?)node.Value["GXPCost"] ?? 0;
			if (coins > p.Currency.Coins) return "Not enough coins";
			if (credits > p.Currency.Credits) return "Not enough gold";
			if (gxp > p.Currency.GXP) return "Not enough GXP";
			p.Currency.Coins -= coins;
			p.Currency.Credits -= credits;
			p.Currency.GXP -= gxp;
			weapon.Nodes[node.Key] = new ProfileData.WeaponNodeData { Id = node.Key, Unlocked = true };
			return null;
		});
	}

	// A node of an owned weapon, found in the game data; a node below others needs one of its parents unlocked.
	static void WeaponNodeOperation(ServerPeer peer, Account account, OperationRequest request, byte op, Func<ProfileData, ProfileData.WeaponData, KeyValuePair<short, JObject>, string> change)
	{
		string weaponId = request[0] as string;
		short nodeId = Convert.ToInt16(request[1]);
		JObject weaponDef = StandInServers.GameData["Weapons"] is JArray weapons ? weapons.OfType<JObject>().FirstOrDefault(w => (string)w["Id"] == weaponId) : null;
		JObject nodes = weaponDef == null ? null : weaponDef["Nodes"] as JObject;
		JObject nodeDef = nodes == null ? null : nodes[nodeId.ToString()] as JObject;
		if (nodeDef == null)
		{
			peer.SendResponse(op, ReturnObjectNotFound, new Dictionary<byte, object>(), "No such node: " + weaponId + " " + nodeId);
			return;
		}
		string refusal = null;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			ProfileData.WeaponData weapon;
			if (!p.Weapons.ByID.TryGetValue(weaponId, out weapon) || !weapon.Owned) { refusal = "The weapon is not owned"; return; }
			List<short> parents = nodes.Properties().Where(n => n.Value["ChildIds"] is JArray c && c.Any(i => (short)i == nodeId)).Select(n => short.Parse(n.Name)).ToList();
			ProfileData.WeaponNodeData parent;
			if (parents.Count > 0 && !parents.Any(i => weapon.Nodes.TryGetValue(i, out parent) && parent.Unlocked)) { refusal = "The node's parent is locked"; return; }
			refusal = change(p, weapon, new KeyValuePair<short, JObject>(nodeId, nodeDef));
			if (refusal != null) return;
			changes = ChangeSet(p, ProfileCurrency, ProfileWeapons);
		});
		Console.WriteLine("[home] weapon node " + weaponId + " " + nodeId + " (op " + op + ") by " + account.Profile.AccountName + ": " + (refusal ?? "done"));
		SendProfileChange(peer, op, refusal, changes);
	}

	static int ModCategory(JObject mod)
	{
		return Array.IndexOf(ModCategories, (string)mod["ModCategory"]);
	}

	// AttachWeaponModRequest (DataContract): 0 = WeaponID, 1 = WeaponModID. A mod of the weapon's definition goes to its
	// category's place when the weapon may have it: attached or purchased already, unlocked by a node that is unlocked, or,
	// when no node unlocks it, free.
	static void AttachWeaponMod(ServerPeer peer, Account account, OperationRequest request)
	{
		string weaponId = request[0] as string, modId = request[1] as string;
		JObject weaponDef = Definition("Weapons", weaponId);
		JObject mod = weaponDef == null ? null : weaponDef["Mods"]?[modId ?? ""] as JObject;
		WeaponOperation(peer, account, OpAttachWeaponMod, "attach " + modId, weaponId, weapon =>
		{
			if (mod == null) return "No such mod: " + modId;
			List<short> nodes = weaponDef["Nodes"] is JObject n ? n.Properties().Where(p => p.Value["UnlockedModIds"] is JArray m && m.Any(i => (string)i == modId)).Select(p => short.Parse(p.Name)).ToList() : new List<short>();
			ProfileData.WeaponNodeData node;
			bool available = weapon.AttachedMods.ContainsValue(modId) || weapon.PurchasedMods.Contains(modId)
				|| (nodes.Count > 0 ? nodes.Any(i => weapon.Nodes.TryGetValue(i, out node) && node.Unlocked)
					: ((int?)mod["CoinCost"] ?? 0) == 0 && ((int?)mod["CreditCost"] ?? 0) == 0 && ((int?)mod["GXPCost"] ?? 0) == 0);
			if (!available) return "The mod is locked: " + modId;
			weapon.AttachedMods[ModCategory(mod)] = modId;
			return null;
		});
	}

	// UnattachWeaponModRequest (DataContract): 0 = WeaponID, 1 = ModCategory.
	static void UnattachWeaponMod(ServerPeer peer, Account account, OperationRequest request)
	{
		int category = Convert.ToInt32(request[1]);
		WeaponOperation(peer, account, OpUnattachWeaponMod, "unattach " + category, request[0] as string, weapon =>
			weapon.AttachedMods.Remove(category) ? null : "No mod attached in category " + category);
	}

	// RepairWeaponRequest (DataContract): 0 = WeaponID. The durability lost costs RepairCostPerPoint coins a point
	// (rounded up, as the client's CostToRepair) and is restored.
	static void RepairWeapon(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		JObject def = Definition("Weapons", id);
		float max = (float?)def?["MaxDurability"] ?? 0f;
		int perPoint = (int?)def?["RepairCostPerPoint"] ?? 0;
		WeaponOperation(peer, account, OpRepairWeapon, "repair", id, weapon =>
		{
			ProfileData.CurrencyData wallet = account.Profile.Currency;
			int coins = (int)Math.Ceiling(Math.Max(0f, max - weapon.Durability) * perPoint);
			if (coins > wallet.Coins) return "Not enough coins";
			wallet.Coins -= coins;
			weapon.Durability = max;
			return null;
		});
	}

	// One change to an owned weapon under the profile's lock (change returns null, or why it cannot be made).
	static void WeaponOperation(ServerPeer peer, Account account, byte op, string what, string weaponId, Func<ProfileData.WeaponData, string> change)
	{
		string refusal = null;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			ProfileData.WeaponData weapon;
			refusal = weaponId != null && p.Weapons.ByID.TryGetValue(weaponId, out weapon) && weapon.Owned ? change(weapon) : "The weapon is not owned: " + weaponId;
			if (refusal == null) changes = ChangeSet(p, ProfileCurrency, ProfileWeapons);
		});
		Console.WriteLine("[home] " + what + " on " + weaponId + " by " + account.Profile.AccountName + ": " + (refusal ?? "done"));
		SendProfileChange(peer, op, refusal, changes);
	}
}
