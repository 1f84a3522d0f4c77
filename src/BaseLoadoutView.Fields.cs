using Twitch;
using UnityEngine;

public partial class BaseLoadoutView
{
	public GameObject brackets;
	/// <summary>
	/// Static and writable, so reassigning it changes the path for every view.
	/// </summary>
	public static string LoadoutBracketPrefabPath = "Prefabs/UI/Loadout/LoadoutBrackets";
	public static string BRACKETS_PREFAB_PATH;
	public LoadoutTile selectedTile;
	public Inventory Inventory;
	public DetailsPanel DetailsPanel;
	public UITable Loadout;
	public bool ReducedFunctionality;
}
