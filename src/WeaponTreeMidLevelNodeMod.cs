/*
 * Mod node: fetches its image by URL and builds mod tooltip data from the VO's flags and costs.
 */
using UnityEngine;
using IxroNix;

public partial class WeaponTreeMidLevelNodeMod : WeaponTreeMidLevelNode, ITooltipTarget
{
    public override void UpdateData(WeaponTreeMidLevelNodeVO vo)
    {
        base.UpdateData(vo);
        // Hidden until the texture arrives.
        Image.alpha = 0;
        WebTextureManager.GetWebTexture(vo.ImageUrl, null, OnLoad);
        this.data = new WeaponModTooltipData(vo.UnlockedModId, vo.NodeWeaponId, !vo.Researchable, vo.Researched, vo.Purchased, vo.WXPCost, vo.CoinCost);
    }

    private void OnLoad(WebTexture webTexture)
    {
        // Clear can destroy a node while its fetch is pending, and a destroyed Unity object
        // compares equal to null. Unpurchased mods are tinted with hex colour 0x404040.
        if (Image != null)
        {
            Image.mainTexture = webTexture.Image;
            Image.color = Purchased ? Color.white : ColorTG.FromHex(0x404040);
            Image.alpha = 1;
        }
    }

    public ITooltipData GetTooltipData()
    {
        return this.data;
    }

    public UIWidget GetTooltipTarget()
    {
        return BoundsWidget;
    }
}
