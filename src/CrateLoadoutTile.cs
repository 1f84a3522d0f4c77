/*
 * Binds a crate definition into a loadout tile: name, image, localized tier and level text, tier
 * visibility and premium bar. Base binding runs first with no player part, so the crate-specific
 * values are written after it.
 */
using Twitch;
using UnityEngine;

public class CrateLoadoutTile : LoadoutTile
{
    public static string PrefabPath;
    public UITextField TierValue;

    static CrateLoadoutTile()
    {
        PrefabPath = "Prefabs/UI/Loadout/CrateLoadoutTile";
    }

    public override void DataBind(MarketplaceItemDefinition definition, object crate = null)
    {
        base.DataBind(definition);   // We pass no Crate DC - that wraps an inventory Crate and inventoryItem item

        if (definition is CrateDefinition)
        {
            var crateDefinition = (CrateDefinition)definition;

            ItemName.text = crateDefinition.Name;

            LoadImage(crateDefinition.TileImage);

            // Tier and level are passed, in that order, as format arguments to the localized crate
            // tier string.
            TierValue.text = string.Format(LocDataManager.GetString(LocStrings.Crate_Tier_Label), crateDefinition.Tier, crateDefinition.Level);

            // A tier of 0 or less hides both the tier background and the tier value, even though
            // the text has already been set.
            NGUITools.SetEnabled(TierBackground.gameObject, crateDefinition.Tier > 0);
            NGUITools.SetEnabled(TierValue.gameObject, crateDefinition.Tier > 0);

            // Set premium
            if (definition.Tags.Contains(GameItemTagCodes.SeasonTwoItem))
            {
                NGUITools.SetEnabled(PremiumBar.gameObject, true);
            }
            else
            {
                NGUITools.SetEnabled(PremiumBar.gameObject, false);
            }
        }
    }
}
