using Twitch;
using UnityEngine;

public partial class LoadoutTile
{
	public UIWidget Background;
	public string ID;
	public bool IsDisabled;
	public ItemTileData tileData;
}
