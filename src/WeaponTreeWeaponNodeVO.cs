/*
 * Describes a weapon in the tree with its cost, tier, sell value, child weapons and a head
 * mid-level node. CompareTo orders weapons by the size of their whole subtree, which NumChildren
 * counts recursively.
 */
using System.Collections.Generic;

public class WeaponTreeWeaponNodeVO
{
	public string ID;

	public string Name;

	public string WeaponCategory;

	public bool activated;

	public bool researchable;

	public bool buyable;

	public bool premium;

	public bool coinItem;

	public int cost;

	public string imgUrl;

	public int tier;

	public int WXP;

	public short WeaponNodeId;

	public string ParentWeaponNodeId;

	public int sellValue;

	public List<WeaponTreeWeaponNodeVO> Children = new List<WeaponTreeWeaponNodeVO>();

	public WeaponTreeMidLevelNodeVO Head;

	public int NumChildren()
	{
		int num = 0;
		foreach (WeaponTreeWeaponNodeVO child in Children)
		{
			num += 1 + child.NumChildren();
		}
		return num;
	}

	public int CompareTo(WeaponTreeWeaponNodeVO vo)
	{
		return NumChildren().CompareTo(vo.NumChildren());
	}
}
