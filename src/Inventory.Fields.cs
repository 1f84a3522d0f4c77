using System.Runtime.CompilerServices;
using Twitch;
using UnityEngine;

public partial class Inventory
{
	public int MinimumNumberOfTiles;
	/// <summary>
	/// Static and shared by all Inventory instances; null until assigned.
	/// </summary>
	public static string PrefabPath;
	public TreeView TreeView;
	public UITable Items;
	public UIDraggablePanel DraggablePanel;
	public UILabel InventorySizeLabel;
	public bool ShowInventorySize;
	public Vector3 ItemsPositionWhenExpanded;
}
