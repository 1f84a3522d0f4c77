/*
 * Sets up a placeholder tile for an empty loadout slot. Setup records the item type and whether
 * this is the first tile of its category, then shows the shop prompt only for the first tile of a
 * Pwn or body-part category. Every other case hides the prompt. The static strings hold resource
 * paths for this prefab and for default and shop tile images.
 */
using Twitch;
using UnityEngine;

public partial class LoadoutTileEmpty : MonoBehaviour
{
    public static string PrefabPath = "Prefabs/UI/Loadout/LoadoutTileEmpty";

    /// <summary>
    /// Default item images for each weapon, Pwn and body-part slot.
    /// </summary>
    static string PrimaryPath = "GameImages/Weapons/MI_WPN_Primary_Default.png";
    static string SecondaryPath = "GameImages/Weapons/MI_WPN_Secondary_Default.png";
    static string MeleePath = "GameImages/Weapons/MI_WPN_Melee_Default.png";
    static string GrenadePath = "GameImages/Weapons/MI_WPN_Grenade_Default.png";
    static string PwnPath = "GameImages/PWNs/MI_PWN_Default.png";
    static string HeadPath = "GameImages/BodyParts/MI_Head_Default.png";
    static string ArmPath = "GameImages/BodyParts/MI_Arm_Default.png";
    static string HandPath = "GameImages/BodyParts/MI_Hands_Default.png";
    static string TorsoPath = "GameImages/BodyParts/MI_Torso_Default.png";
    static string LegsPath = "GameImages/BodyParts/MI_Legs_Default.png";

    static string BodyPartShopPath = "GameImages/BodyParts/T_UI_ShopTileCharacter.png";
    static string PwnShopPath = "GameImages/PWNs/T_UI_ShopTilePWN.png";
    static string WeaponShopPath = "GameImages/Weapons/T_UI_ShopTileWeapon.png";

    /// <summary>
    /// Every item type toggles the same pwnShopRoot object.
    /// </summary>
    void ShowShopText(bool toShow)
    {
        NGUITools.SetActive(pwnShopRoot, toShow);
    }

	public void Setup(ItemTileData.ItemType itemType, bool first = false)
	{
		First = first;

		// show the secondary "Shop Now" texture if its the first tile of that catagory
		if (itemType == ItemTileData.ItemType.Pwn || itemType == ItemTileData.ItemType.BodyPart ||
			itemType == ItemTileData.ItemType.Head || itemType == ItemTileData.ItemType.Chest ||
			itemType == ItemTileData.ItemType.Arms || itemType == ItemTileData.ItemType.Legs ||
			itemType == ItemTileData.ItemType.Hands)
		{
			// Only this branch shows the prompt, e.g. Head with first true; Head with first false,
			// or any weapon type, hides it.
			if (first == true)
			{
				type = itemType;
				ShowShopText(true);
			}
			else
			{
				type = itemType;
				ShowShopText(false);
			}
		}
		else
		{
			type = itemType;
			ShowShopText(false);
		}
	}
}
