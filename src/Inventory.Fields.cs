using System.Runtime.CompilerServices;
using Twitch;
using UnityEngine;

public partial class Inventory
{
	public int MinimumNumberOfTiles;
	public static string PrefabPath;
}
