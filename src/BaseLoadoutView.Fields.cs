using Twitch;
using UnityEngine;

public partial class BaseLoadoutView
{
	public GameObject brackets;
	public static string LoadoutBracketPrefabPath;
	public LoadoutTile selectedTile;
}
