/*
 * Models a weapon tree node with its costs, research state, unlocked weapon or mod, and child
 * nodes. NumChildren counts the whole subtree, and CompareTo orders nodes by that count.
 */
using System.Collections.Generic;
using Twitch;

public class WeaponTreeMidLevelNodeVO
{
    public List<WeaponTreeMidLevelNodeVO> Children;

    public short NodeId;

    public bool Purchased;

    public bool Researched;

    public bool Researchable;

    public int CoinCost;

    public int WXPCost;

    public int Level;

    public string NodeWeaponId;

    public string UnlockedWeaponId;

    public string UnlockedModId;

    public WeaponNodeTypes NodeType;

    public string ImageUrl;

    public WeaponTreeMidLevelNodeVO()
    {
        Children = new List<WeaponTreeMidLevelNodeVO>();
    }

    public int NumChildren()
    {
        int num = 0;
        foreach (WeaponTreeMidLevelNodeVO child in Children)
        {
            // Each child counts once plus all of its descendants, e.g. two children where one has
            // three below gives 2 + 3 = 5.
            num += 1 + child.NumChildren();
        }
        return num;
    }

    /// <summary>
    /// Node types rank weapon 1, mod 0 and category mod -1; any other type ties with mods.
    /// </summary>
    public int TypeCompare()
    {
        switch (NodeType)
        {
            case WeaponNodeTypes.Weapon:
                return 1;
            case WeaponNodeTypes.Mod:
                return 0;
            case WeaponNodeTypes.CategoryMod:
                return -1;
            default:
                return 0;
        }
    }

    public int CompareTo(WeaponTreeMidLevelNodeVO vo)
    {
        return NumChildren().CompareTo(vo.NumChildren());
    }
}
