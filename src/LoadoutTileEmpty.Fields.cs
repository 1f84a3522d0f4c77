using Twitch;
using UnityEngine;

public partial class LoadoutTileEmpty
{
	public bool First;
	public int index;
	/// <summary>
	/// ItemTileData's nested enum; defaults to its zero member.
	/// </summary>
	public ItemTileData.ItemType type;
	public GameObject pwnShopRoot;
	public UIDragPanelContents DragPanelContents;
}
