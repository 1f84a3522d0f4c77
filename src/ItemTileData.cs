/*
 * Pairs a marketplace item definition with the player's own instance of that item, if there is
 * one, for use as item-tile data. The constructors set whichever typed property (Weapon, Pwn or
 * BodyPart) matches the definition's kind, and they keep the same object untyped in PlayerPart.
 * IsOwned and IsEquipped are recomputed from the current ProfileManager profile on every read, so
 * they reflect profile changes made after construction. GetBestTypeFromTags is a separate static
 * helper that maps item tags to an ItemType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.Profile;

public class ItemTileData
{
	public enum ItemType
	{
		Unknown,
		Weapon,
		BodyPart,
		Pwn,
		Primary,
		Secondary,
		Melee,
		Grenade,
		Head,
		Arms,
		Chest,
		Legs,
		Hands,
		Set,
		Extra
	}

	public MarketplaceItemDefinition ItemDef { get; private set; }

	public Weapon Weapon { get; private set; }

	public PWN Pwn { get; private set; }

	public AvatarPart BodyPart { get; private set; }

	/// <summary>
	/// Holds the same object as whichever typed property was set, and it is kept even when the
	/// definition matches none of the three kinds.
	/// </summary>
	private object playerPart;

	public object PlayerPart => playerPart;

	public bool IsOwned
	{
		get
		{
			if (ItemDef == null)
			{
				return false;
			}
			// Each kind of definition is checked against its own profile collection, and a
			// definition of any other kind falls through to false.
			if (ItemDef is WeaponDefinition)
			{
				if (ProfileManager.Profile.Weapons.GetOwnedWeapon(ItemDef.Id) != null)
				{
					return true;
				}
			}
			else if (ItemDef is AvatarPartDefinition)
			{
				// Avatar parts are matched by definition Id across all indexed parts, so a tile
				// with no player part can still report owned.
				IEnumerable<AvatarPart> source = from ap in ProfileManager.Profile.Avatar.PartsByIndex.Values
					where ap.Id == ItemDef.Id
					select ap;
				if (source.Count() > 0)
				{
					return true;
				}
			}
			else if (ItemDef is PwnDefinition && ProfileManager.Profile.PWNs.ByID.ContainsKey(ItemDef.Id))
			{
				return true;
			}
			return false;
		}
	}

	public bool IsEquipped
	{
		get
		{
			if (ItemDef == null)
			{
				return false;
			}
			if (ItemDef is WeaponDefinition)
			{
				// A weapon counts as equipped when its Id fills any of the four weapon loadout
				// slots.
				WeaponLoadout loadout = ProfileManager.Profile.Weapons.Loadout;
				if (ItemDef.Id == loadout.PrimaryWeaponID)
				{
					return true;
				}
				if (ItemDef.Id == loadout.SecondaryWeaponID)
				{
					return true;
				}
				if (ItemDef.Id == loadout.MeleeWeaponID)
				{
					return true;
				}
				if (ItemDef.Id == loadout.GrenadeWeaponID)
				{
					return true;
				}
			}
			else
			{
				// Avatar parts are compared by the player's BodyPart.Index against the slot
				// indexes rather than by definition Id, so a tile built without a player part is
				// never equipped.
				if (ItemDef is AvatarPartDefinition)
				{
					if (BodyPart == null)
					{
						return false;
					}
					AvatarLoadout loadout2 = ProfileManager.Profile.Avatar.Loadout;
					// Every slot is tested and any match sets the result, with no early return.
					bool result = false;
					if (loadout2.HeadSlotIndex == BodyPart.Index)
					{
						result = true;
					}
					if (loadout2.ChestSlotIndex == BodyPart.Index)
					{
						result = true;
					}
					if (loadout2.ArmSlotIndex == BodyPart.Index)
					{
						result = true;
					}
					if (loadout2.HandSlotIndex == BodyPart.Index)
					{
						result = true;
					}
					if (loadout2.ArmSlotIndex == BodyPart.Index)
					{
						result = true;
					}
					if (loadout2.LegSlotIndex == BodyPart.Index)
					{
						result = true;
					}
					return result;
				}
				if (ItemDef is PwnDefinition)
				{
					PWNLoadout loadout3 = ProfileManager.Profile.PWNs.Loadout;
					// The PWN loadout slots hold definition Ids, so a match in any slot counts as
					// equipped.
					if (loadout3.Slots.Contains(ItemDef.Id))
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Casts the untyped part to the type implied by the definition, and a non-null part of a
	/// different type throws InvalidCastException.
	/// </summary>
	public ItemTileData(MarketplaceItemDefinition def, object playersPart)
	{
		playerPart = playersPart;
		ItemDef = def;
		if (def is WeaponDefinition)
		{
			Weapon = (Weapon)playerPart;
		}
		else if (def is PwnDefinition)
		{
			Pwn = (PWN)playerPart;
		}
		else if (def is AvatarPartDefinition)
		{
			BodyPart = (AvatarPart)playerPart;
		}
	}

	public ItemTileData(WeaponDefinition weaponDef, Weapon playersWeapon)
	{
		ItemDef = weaponDef;
		Weapon = playersWeapon;
		playerPart = playersWeapon;
	}

	public ItemTileData(PwnDefinition pwnDef, PWN playersPwn)
	{
		ItemDef = pwnDef;
		Pwn = playersPwn;
		playerPart = playersPwn;
	}

	public ItemTileData(AvatarPartDefinition partDef, AvatarPart playersBodyPart)
	{
		ItemDef = partDef;
		BodyPart = playersBodyPart;
		playerPart = playersBodyPart;
	}

	/// <summary>
	/// Scans the tags in order and lets each recognised tag overwrite the result, so the last
	/// recognised tag wins. For example, [Weapon, Primary] gives Primary, while [Primary, Weapon]
	/// gives Weapon. Unrecognised tags are ignored, and an empty array returns Unknown.
	/// </summary>
	public static ItemType GetBestTypeFromTags(GameItemTagCodes[] tags)
	{
		ItemType result = ItemType.Unknown;
		for (int i = 0; i < tags.Length; i++)
		{
			GameItemTagCodes gameItemTagCodes = tags[i];
			if (gameItemTagCodes == GameItemTagCodes.Weapon)
			{
				result = ItemType.Weapon;
			}
			if (gameItemTagCodes == GameItemTagCodes.Primary)
			{
				result = ItemType.Primary;
			}
			if (gameItemTagCodes == GameItemTagCodes.Secondary)
			{
				result = ItemType.Secondary;
			}
			if (gameItemTagCodes == GameItemTagCodes.Melee)
			{
				result = ItemType.Melee;
			}
			if (gameItemTagCodes == GameItemTagCodes.Grenade)
			{
				result = ItemType.Grenade;
			}
			if (gameItemTagCodes == GameItemTagCodes.Body)
			{
				result = ItemType.BodyPart;
			}
			if (gameItemTagCodes == GameItemTagCodes.Head)
			{
				result = ItemType.Head;
			}
			if (gameItemTagCodes == GameItemTagCodes.TORSO)
			{
				result = ItemType.Chest;
			}
			if (gameItemTagCodes == GameItemTagCodes.Hands)
			{
				result = ItemType.Hands;
			}
			if (gameItemTagCodes == GameItemTagCodes.Legs)
			{
				result = ItemType.Legs;
			}
			if (gameItemTagCodes == GameItemTagCodes.Arms)
			{
				result = ItemType.Arms;
			}
			if (gameItemTagCodes == GameItemTagCodes.Pwn)
			{
				result = ItemType.Pwn;
			}
			// Raptor, Sniper and Tank tags all map to Pwn, the same as the Pwn tag itself.
			if (gameItemTagCodes == GameItemTagCodes.Raptor)
			{
				result = ItemType.Pwn;
			}
			if (gameItemTagCodes == GameItemTagCodes.Sniper)
			{
				result = ItemType.Pwn;
			}
			if (gameItemTagCodes == GameItemTagCodes.Tank)
			{
				result = ItemType.Pwn;
			}
			if (gameItemTagCodes == GameItemTagCodes.Battle_Outfit)
			{
				result = ItemType.Set;
			}
		}
		return result;
	}
}
