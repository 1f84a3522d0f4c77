// Stand-in server: the home server's shop operations. A purchase takes the item's price (coins, gold, GXP) from the game
// data, checks it against the wallet, takes it and adds the item to the profile; the changed parts of the profile go to
// the client as a ProfileChange event before the answer.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode / EventCode, Twitch.DataContracts.ReturnCode).
	const byte OpBuyAvatarPart = 6, OpBuyCrate = 8, OpBuyPWN = 9, OpBuyWeapon = 11, OpBuyWeaponMod = 12, OpConvertOXPToGXP = 15;
	const byte OpSellAvatarPart = 38, OpSellWeapon = 39;
	const byte EventProfileChange = 2;
	const short ReturnObjectNotFound = 3, ReturnRefused = -1;

	// PlayerProfile's members in declaration order: where each changed part goes in a change set.
	const int ProfileWeapons = 3, ProfileAvatar = 4, ProfileCurrency = 5, ProfilePWNs = 8, ProfileTracking = 12, ProfileMembers = 14;

	// BuyAvatarPartRequest (DataContract): 0 = AvatarPartID, 1 = EquipNow.
	static void BuyAvatarPart(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		bool equip = request[1] is bool b && b;
		Buy(peer, account, OpBuyAvatarPart, "AvatarParts", id, ProfileAvatar, (p, def) =>
		{
			if (p.Avatar.PartsByIndex.Count >= p.Avatar.MaxParts) return "The inventory is full";
			int index = p.Avatar.PartsByIndex.Count == 0 ? 0 : p.Avatar.PartsByIndex.Keys.Max() + 1;
			int level = (int?)def["InitialLevel"] ?? 1, maxLevel = Math.Max(1, (int?)def["MaxLevel"] ?? 1);
			int defense = Math.Max(1, (int)Math.Ceiling(((float?)def["DefenseStatMax"] ?? 1f) * level / maxLevel));
			p.Avatar.PartsByIndex[index] = new ProfileData.AvatarPartData { Id = id, Index = index, Level = level, DefenseValue = defense };
			if (equip) AvatarPartToSlot(p, def, index);
			return null;
		});
	}

	// BuyWeaponRequest (DataContract): 0 = WeaponID, 1 = EquipNow.
	static void BuyWeapon(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		bool equip = request[1] is bool b && b;
		Buy(peer, account, OpBuyWeapon, "Weapons", id, ProfileWeapons, (p, def) =>
		{
			ProfileData.WeaponData owned;
			if (p.Weapons.ByID.TryGetValue(id, out owned) && owned.Owned) return "The weapon is owned already";
			p.Weapons.ByID[id] = new ProfileData.WeaponData { Id = id, Durability = (float?)def["MaxDurability"] ?? 100f, Owned = true };
			if (equip) WeaponToSlot(p, def, id);
			return null;
		});
	}

	// BuyPWNRequest (DataContract): 0 = PWNID.
	static void BuyPWN(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		Buy(peer, account, OpBuyPWN, "Pwns", id, ProfilePWNs, (p, def) =>
		{
			if (p.PWNs.ByID.ContainsKey(id)) return "The PWN is owned already";
			p.PWNs.ByID[id] = new ProfileData.PWNItem { Id = id };
			return null;
		});
	}

	// BuyCrateRequest (DataContract): 0 = CrateID. The crate's coins and avatar parts go to the profile (a coin pack is how
	// gold becomes coins). BuyCrateResponse (CompactDataContract): parameter 0 = { Loot }, sent empty.
	static void BuyCrate(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		Buy(peer, account, OpBuyCrate, "Crates", id, ProfileAvatar, (p, def) =>
		{
			List<string> parts = ((JArray)def["Items"] ?? new JArray()).Select(i => (string)i)
				.Where(i => ((JArray)StandInServers.GameData["AvatarParts"]).Any(a => (string)a["Id"] == i)).ToList();
			if (p.Avatar.PartsByIndex.Count + parts.Count > p.Avatar.MaxParts) return "The inventory is full";
			foreach (string part in parts)
			{
				int index = p.Avatar.PartsByIndex.Count == 0 ? 0 : p.Avatar.PartsByIndex.Keys.Max() + 1;
				p.Avatar.PartsByIndex[index] = new ProfileData.AvatarPartData { Id = part, Index = index, Level = 1, DefenseValue = 1 };
			}
			p.Currency.Coins += (int?)def["Coins"] ?? 0;
			return null;
		}, new Dictionary<byte, object> { { 0, new object[] { new object[0] } } });
	}

	// BuyWeaponModRequest (DataContract): 0 = WeaponID, 1 = WeaponModID, 2 = EquipNow. The mod's price is taken and it is
	// kept among the weapon's purchased mods (attached at once when EquipNow).
	static void BuyWeaponMod(ServerPeer peer, Account account, OperationRequest request)
	{
		string weaponId = request[0] as string, modId = request[1] as string;
		bool equip = request[2] is bool b && b;
		JObject weaponDef = Definition("Weapons", weaponId);
		JObject def = weaponDef == null ? null : weaponDef["Mods"]?[modId ?? ""] as JObject;
		if (def == null)
		{
			peer.SendResponse(OpBuyWeaponMod, ReturnObjectNotFound, new Dictionary<byte, object>(), "No such mod: " + weaponId + " " + modId);
			return;
		}
		Charge(peer, account, OpBuyWeaponMod, "mod " + modId, (int?)def["CoinCost"] ?? 0, (int?)def["CreditCost"] ?? 0, (int?)def["GXPCost"] ?? 0, ProfileWeapons, p =>
		{
			ProfileData.WeaponData weapon;
			if (!p.Weapons.ByID.TryGetValue(weaponId, out weapon) || !weapon.Owned) return "The weapon is not owned";
			if (weapon.PurchasedMods.Contains(modId)) return "The mod is owned already";
			weapon.PurchasedMods.Add(modId);
			if (equip) weapon.AttachedMods[ModCategory(def)] = modId;
			return null;
		});
	}

	// ConvertOXPToGXPRequest (DataContract): 0 = OXPToConvert. One OXP gives one GXP for GameSettings'
	// OXPToGXPConversionCreditCost gold each, rounded up (the client's own price).
	static void ConvertOXPToGXP(ServerPeer peer, Account account, OperationRequest request)
	{
		int oxp = request[0] is int i ? i : 0;
		double perOXP = (double?)StandInServers.GameData["GameSettings"]["OXPToGXPConversionCreditCost"] ?? 0;
		int credits = (int)Math.Ceiling(oxp * perOXP);
		Charge(peer, account, OpConvertOXPToGXP, "conversion of " + oxp + " OXP", 0, credits, 0, ProfileCurrency, p =>
		{
			if (oxp <= 0 || oxp > p.Currency.OXP) return "Not enough OXP";
			p.Currency.OXP -= oxp;
			p.Currency.GXP += oxp;
			return null;
		});
	}

	// SellAvatarPartRequest (DataContract): 0 = avatarPartID. A part of that id that is neither equipped nor one of
	// GameSettings' default parts leaves the inventory for 30% of its coin price (the client's quote, truncated).
	static void SellAvatarPart(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		JObject def = Definition("AvatarParts", id);
		if (def == null)
		{
			peer.SendResponse(OpSellAvatarPart, ReturnObjectNotFound, new Dictionary<byte, object>(), "No such avatar part: " + id);
			return;
		}
		Charge(peer, account, OpSellAvatarPart, "sale of " + id, -(int)(((int?)def["CoinCost"] ?? 0) * 0.3f), 0, 0, ProfileAvatar, p =>
		{
			if (((JArray)StandInServers.GameData["GameSettings"]["DefaultProfileAvatarParts"] ?? new JArray()).Any(d => ((string)d).Trim() == id)) return "A default part cannot be sold";
			ProfileData.AvatarLoadoutData l = p.Avatar.Loadout;
			int[] equipped = { l.HeadSlotIndex, l.ChestSlotIndex, l.ArmSlotIndex, l.HandSlotIndex, l.LegSlotIndex };
			ProfileData.AvatarPartData part = p.Avatar.PartsByIndex.Values.LastOrDefault(a => a.Id == id && !equipped.Contains(a.Index));
			if (part == null) return "No unequipped part " + id;
			p.Avatar.PartsByIndex.Remove(part.Index);
			return null;
		});
	}

	// SellWeaponRequest (DataContract): 0 = WeaponID. A weapon out of the loadout is no longer owned, for 30% of its
	// coin price (the avatar parts' rule).
	static void SellWeapon(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		JObject def = Definition("Weapons", id);
		if (def == null)
		{
			peer.SendResponse(OpSellWeapon, ReturnObjectNotFound, new Dictionary<byte, object>(), "No such weapon: " + id);
			return;
		}
		Charge(peer, account, OpSellWeapon, "sale of " + id, -(int)(((int?)def["CoinCost"] ?? 0) * 0.3f), 0, 0, ProfileWeapons, p =>
		{
			ProfileData.WeaponData weapon;
			if (!p.Weapons.ByID.TryGetValue(id, out weapon) || !weapon.Owned) return "The weapon is not owned";
			ProfileData.WeaponLoadoutData l = p.Weapons.Loadout;
			if (new[] { l.PrimaryWeaponID, l.SecondaryWeaponID, l.MeleeWeaponID, l.GrenadeWeaponID }.Contains(id)) return "The weapon is equipped";
			weapon.Owned = false;
			return null;
		});
	}

	// One purchase: the item from the game data, its price against the wallet, then the price taken and the item added
	// (grant returns null, or why the item cannot be had). Everything happens under the profile's lock.
	static void Buy(ServerPeer peer, Account account, byte op, string table, string id, int part, Func<ProfileData, JObject, string> grant, Dictionary<byte, object> answer = null)
	{
		JObject def = StandInServers.GameData[table] is JArray items ? items.OfType<JObject>().FirstOrDefault(i => (string)i["Id"] == id) : null;
		if (def == null)
		{
			peer.SendResponse(op, ReturnObjectNotFound, new Dictionary<byte, object>(), "No such item: " + id);
			return;
		}
		Charge(peer, account, op, "buy " + id, (int?)def["CoinCost"] ?? 0, (int?)def["CreditCost"] ?? 0, (int?)def["GXPCost"] ?? 0, part, p => grant(p, def), answer);
	}

	// The price (negative: a payment to the player) checked against the wallet, then taken and the change made (change
	// returns null, or why it cannot be made), under the profile's lock.
	static void Charge(ServerPeer peer, Account account, byte op, string what, int coins, int credits, int gxp, int part, Func<ProfileData, string> change, Dictionary<byte, object> answer = null)
	{
		string refusal = null;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			ProfileData.CurrencyData wallet = p.Currency;
			if (coins > wallet.Coins) refusal = "Not enough coins";
			else if (credits > wallet.Credits) refusal = "Not enough gold";
			else if (gxp > wallet.GXP) refusal = "Not enough GXP";
			else refusal = change(p);
			if (refusal != null) return;
			wallet.Coins -= coins;
			wallet.Credits -= credits;
			wallet.GXP -= gxp;
			changes = ChangeSet(p, ProfileCurrency, part);
		});
		Console.WriteLine("[home] " + what + " by " + account.Profile.AccountName + ": " + (refusal ?? "done"));
		SendProfileChange(peer, op, refusal, changes, answer);
	}

	// ProfileChangeEvent's change set: a PlayerProfile holding only the parts that changed (at their members' positions).
	static object[] ChangeSet(ProfileData p, params int[] parts)
	{
		object[] changes = new object[ProfileMembers];
		foreach (int part in parts)
			changes[part] = Wire.Encode(part == ProfileWeapons ? p.Weapons : part == ProfileAvatar ? p.Avatar : part == ProfileCurrency ? p.Currency
				: part == ProfilePWNs ? p.PWNs : (object)p.Tracking);
		return changes;
	}

	// The end of an operation that changes the profile: the refusal, or the ProfileChange event (CompactDataContract:
	// parameter 0 = { ProfileChangeSet }) when something changed and then the answer.
	static void SendProfileChange(ServerPeer peer, byte op, string refusal, object[] changes, Dictionary<byte, object> answer = null)
	{
		if (refusal != null)
		{
			peer.SendResponse(op, ReturnRefused, new Dictionary<byte, object>(), refusal);
			return;
		}
		if (changes != null) peer.SendEvent(EventProfileChange, new Dictionary<byte, object> { { 0, new object[] { changes } } });
		peer.SendResponse(op, ReturnOK, answer ?? new Dictionary<byte, object>());
	}
}
