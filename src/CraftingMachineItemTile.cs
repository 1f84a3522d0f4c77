/*
 * Shows an avatar part in the crafting machine: premium bar, tier and level text, name and image,
 * before the base binding runs. Without a player part the level shows as 1 and avatarPartIndex
 * keeps its previous value. OnDestroy also destroys the material on BottomText's renderer, since
 * reading Renderer.material in Unity yields a per-renderer instance.
 */
using Twitch;
using System;
using Twitch.DataContracts.Profile;
using UnityEngine;

public class CraftingMachineItemTile : LoadoutTile
{
    public static string PrefabPath;
    public UITextField BottomText;
    public UITextField TierValue;
    public int avatarPartIndex;

    static CraftingMachineItemTile()
    {
        PrefabPath = "Prefabs/UI/Loadout/CraftingMachineItemTile";
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (BottomText != null && BottomText.GetComponent<Renderer>() != null)
        {
            GameObject.DestroyImmediate(BottomText.GetComponent<Renderer>().material);
        }
    }

    public override void DataBind(MarketplaceItemDefinition itemDef, object playerPart = null)
    {
        if (itemDef is AvatarPartDefinition)
        {
            var armorItem = (AvatarPartDefinition) itemDef;
            var avatarPart = (AvatarPart) playerPart;

            // Default level text used when no player part is given, e.g. for an item not in the
            // profile.
            string level = "1";

            // Premium means the definition carries the SeasonTwoItem tag; PremiumBar is toggled
            // through SetActive here.
            NGUITools.SetActive(PremiumBar, armorItem.Tags.Contains(GameItemTagCodes.SeasonTwoItem));

            if (avatarPart != null)
            {
                level = LocDataManager.GetString(LocStrings.Label_LvDash) + avatarPart.Level;

                // At max level the Lv- prefixed number is replaced by the MAX label, e.g. level 5
                // with MaxLevel 5 shows MAX, while level 4 shows the Lv- label followed by 4.
                if (avatarPart.Level == armorItem.MaxLevel)
                {
                    level = LocDataManager.GetString(LocStrings.Label_MAX);
                }

                avatarPartIndex = avatarPart.Index;
            }

            ID = itemDef.Id;

            TierValue.text = armorItem.Tier.ToString();

            // Final text is the Tier label, the tier number, a dash, then the level text, e.g.
            // tier 2 at level 3 gives the Tier label, then 2 - and the Lv- label with 3.
            TierValue.text = LocDataManager.GetString(LocStrings.Label_Tier) + armorItem.Tier + " - " + level;

            ItemName.text = armorItem.Name;

            ItemName.ShrinkFontToFit(20);

            LoadImage(armorItem.TileImage);
        }

        base.DataBind(itemDef, playerPart);
    }
}
