using Twitch;
using UnityEngine;

public partial class ExploreMapDialog
{
	public float DescriptionWidth;
	public static string PREFAB_PATH;
	public bool UseBots;
}
