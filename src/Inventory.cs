/*
 * Sets the inventory view's minimum tile count to six and its prefab path.
 */
using System.Runtime.CompilerServices;
using Twitch;
using UnityEngine;

public partial class Inventory : BaseView
{
	public Inventory()
	{
		this.MinimumNumberOfTiles = 6;
	}

	static Inventory()
	{
		Inventory.PrefabPath = "Prefabs/UI/Inventory/Inventory";
	}
}
