/*
 * Switches the shop between its inventory and a coming-soon screen, loading a locale-specific
 * coming-soon image when the shop is off.
 */
using UnityEngine;

public partial class Shop : Navigable
{
    internal bool ShowShop(bool showShop)
    {
        NGUITools.SetActive(ComingSoonScreen, !showShop);

        if (!showShop)
        {
            NGUITools.SetActive(ShopInventory, false);
            NGUITools.SetActive(DetailsPanel, false);
            WebTextureManager.GetLocaleSpecificWebTexture(ComingSoonImageName, null, OnLoad);
        }
        // Returns the argument, so ShopMediator can skip all shop setup when the shop is off.
        return showShop;
    }

    private void OnLoad(WebTexture webTexture)
    {
        if (ComingSoonTexture != null)
        {
            ComingSoonTexture.mainTexture = webTexture.Image;
        }
    }
}
