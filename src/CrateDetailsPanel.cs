/*
 * Fills the crate detail panel from a CrateDefinition. It writes the name and description text and
 * shows the level and tier labels only when those values are positive. It sets up the shop buttons
 * according to which cost is positive and disables the preview button. Last, it requests the
 * portrait image, which OnLoad assigns, logging any exception instead of throwing it.
 */
using UnityEngine;

using Twitch.DataContracts;
using Twitch;

using MonoBehaviour = UnityEngine.MonoBehaviour;
using System;

public partial class CrateDetailsPanel : MonoBehaviour
{

    public void DataBind(CrateDefinition crateDef)
    {
        ID = crateDef.Id;


        NameLabel.text = crateDef.Name;
        NameLabel.ShrinkFontToFit(25f);

        DescriptionLabel.text = crateDef.Description;
        DescriptionLabel.WrapText(45f);

        LevelLabel.text = LocDataManager.GetString(LocStrings.LEVEL_X) + crateDef.Level;
        TierLabel.text = LocDataManager.GetString(LocStrings.TIER_X) + crateDef.Tier;

        // A level or tier of zero or less hides its label, but the label text is still written
        // above.
        NGUITools.SetEnabled(LevelLabel.gameObject, crateDef.Level > 0);
        NGUITools.SetEnabled(TierLabel.gameObject, crateDef.Tier > 0);

        // Purchase buttons are set up only while the shop button group is active.
        if (this.ShopButtons.activeSelf)
        {
            // Coin cost takes precedence: when both costs are positive, only the coin button is
            // set up. When neither is positive, both buttons keep their previous state.
            if (crateDef.CoinCost > 0)
            {
                this.ShopBuyWithCoinsButton.SetText(crateDef.CoinCost.ToString() + " " + LocDataManager.GetString(LocStrings.COINS), false);
                NGUITools.SetActive(this.ShopBuyWithGoldButton.gameObject, false);
            }
            else if (crateDef.CreditCost > 0)
            {
                this.ShopBuyWithGoldButton.SetText(crateDef.CreditCost.ToString() + " " + LocDataManager.GetString(LocStrings.COINS), false);
                NGUITools.SetActive(this.ShopBuyWithCoinsButton.gameObject, false);
            }
        }

        ShopPreviewButton.isEnabled = false;
        ShopPreviewButton.UpdateColor(ShopPreviewButton.isEnabled, true);

        WebTextureManager.GetWebTexture(crateDef.PortraitImage, null, OnLoad);
    }

    private void OnLoad(WebTexture webTexture)
    {
        try
        {
            this.Texture.mainTexture = webTexture.Image;
        }
        catch (System.Exception ex)
        {
            // The panel's gameObject is passed as the log context so the failing panel can be
            // located.
            Debug.LogError(ex.Message, gameObject);
        }
    }

    static CrateDetailsPanel()
    {
        PrefabPath = "Prefabs/UI/DetailsPanel/CrateDetails";
    }

}
