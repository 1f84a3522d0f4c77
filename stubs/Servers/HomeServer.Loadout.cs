// Stand-in server: the home server's loadout operations. An equip checks that the account owns the item, finds its slot
// in the game data (a PWN: the slot asked for) and puts it there; the changed part of the profile goes to the client as a ProfileChange event before
// the answer. (Event code, change-set positions and refusal codes: HomeServer.Shop.cs.)
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode).
	const byte OpEquipAvatarPart = 18, OpEquipPWN = 19, OpEquipWeapon = 21;

	// EquipWeaponRequest (DataContract): 0 = WeaponID.
	static void EquipWeapon(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		Equip(peer, account, OpEquipWeapon, ProfileWeapons, p =>
		{
			ProfileData.WeaponData owned;
			if (id == null || !p.Weapons.ByID.TryGetValue(id, out owned) || !owned.Owned) return "The weapon is not owned: " + id;
			JObject def = Definition("Weapons", id);
			if (def == null) return "No such weapon: " + id;
			return WeaponToSlot(p, def, id) ? null : "The weapon has no loadout slot: " + id;
		});
	}

	// EquipAvatarPartRequest (DataContract): 0 = AvatarPartIndex.
	static void EquipAvatarPart(ServerPeer peer, Account account, OperationRequest request)
	{
		int index = request[0] is int i ? i : -1;
		Equip(peer, account, OpEquipAvatarPart, ProfileAvatar, p =>
		{
			ProfileData.AvatarPartData part;
			if (!p.Avatar.PartsByIndex.TryGetValue(index, out part)) return "No avatar part at index " + index;
			JObject def = Definition("AvatarParts", part.Id);
			if (def == null) return "No such avatar part: " + part.Id;
			return AvatarPartToSlot(p, def, index) ? null : "The avatar part has no loadout slot: " + part.Id;
		});
	}

	// EquipPWNRequest (DataContract): 0 = PWNID, 1 = LoadoutSlotIndex. The profile holds a fixed number of slots ("" = empty).
	static void EquipPWN(ServerPeer peer, Account account, OperationRequest request)
	{
		string id = request[0] as string;
		int slot = request[1] is int i ? i : -1;
		Equip(peer, account, OpEquipPWN, ProfilePWNs, p =>
		{
			if (id == null || !p.PWNs.ByID.ContainsKey(id)) return "The PWN is not owned: " + id;
			List<string> slots = p.PWNs.Loadout.Slots;
			if (slot < 0 || slot >= slots.Count) return "No PWN slot " + slot;
			int old = slots.IndexOf(id);
			if (old >= 0) slots[old] = "";
			slots[slot] = id;
			return null;
		});
	}

	// The weapon goes to its definition's loadout slot; false when it has none.
	static bool WeaponToSlot(ProfileData p, JObject def, string id)
	{
		ProfileData.WeaponLoadoutData l = p.Weapons.Loadout;
		switch ((string)def["Slot"])
		{
		case "Primary": l.PrimaryWeaponID = id; return true;
		case "Secondary": l.SecondaryWeaponID = id; return true;
		case "Melee": l.MeleeWeaponID = id; return true;
		case "Grenade": l.GrenadeWeaponID = id; return true;
		default: return false;
		}
	}

	// The avatar part at index goes to its definition's body slot; false when it has none.
	static bool AvatarPartToSlot(ProfileData p, JObject def, int index)
	{
		ProfileData.AvatarLoadoutData l = p.Avatar.Loadout;
		switch ((string)def["BodySlot"])
		{
		case "Head": l.HeadSlotIndex = index; return true;
		case "Chest": l.ChestSlotIndex = index; return true;
		case "Arms": l.ArmSlotIndex = index; return true;
		case "Hands": l.HandSlotIndex = index; return true;
		case "Legs": l.LegSlotIndex = index; return true;
		default: return false;
		}
	}

	static JObject Definition(string table, string id)
	{
		return StandInServers.GameData[table] is JArray items ? items.OfType<JObject>().FirstOrDefault(d => (string)d["Id"] == id) : null;
	}

	// One equip under the profile's lock: change returns null, or why the item cannot be equipped.
	static void Equip(ServerPeer peer, Account account, byte op, int part, Func<ProfileData, string> change)
	{
		string refusal = null;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			refusal = change(p);
			if (refusal != null) return;
			changes = ChangeSet(p, part);
		});
		Console.WriteLine("[home] equip by " + account.Profile.AccountName + ": " + (refusal ?? "done"));
		SendProfileChange(peer, op, refusal, changes);
	}
}
