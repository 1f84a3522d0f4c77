/*
 * Base for mid-level tree nodes: UpdateData copies a VO's research and purchase flags and sets
 * border, cost text, inactive bar, buy button and star to match; subclasses call it first.
 */
using UnityEngine;
using Twitch.DataContracts.Profile;
using Twitch;

public partial class WeaponTreeMidLevelNode : MonoBehaviour
{
    public short NodeId
    {
        get{ return (short) nodeId; }
        set { nodeId = value; }
    }

    public virtual void UpdateData(WeaponTreeMidLevelNodeVO vo)
    {
        Researched = vo.Researched;
        Researchable = vo.Researchable;
        Purchased = vo.Purchased;
        Border.alpha = vo.Purchased ? 1 : 0;
        // Researched nodes show CoinCost, others WXPCost: with CoinCost 500 and WXPCost 2000, a
        // researched node reads 500.
        InactiveCost.text = Cost.text = vo.Researched ? vo.CoinCost.ToString() : vo.WXPCost.ToString();
        NGUITools.SetActive(InactiveBar.gameObject, !vo.Purchased && !vo.Researchable);
        NGUITools.SetEnabled(BuyButton.gameObject, vo.Researchable && !vo.Purchased);
        if (!vo.Purchased)
        {
            if (vo.Researchable || vo.Researched)
            {
                BuyButton.hover = XPHover;
                BuyButton.pressed = XPPressed;
                BuyButton.defaultColor = XPColor;
                NGUITools.SetEnabled(Star, !vo.Researched);
            }
        }

        NGUITools.SetActive(HoverState, false);
    }
}
