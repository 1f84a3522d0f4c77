using Twitch;
using System.Linq;
using UnityEngine;

public partial class PwnDetailPanel
{
	public string ID;
	public UIPanel PartsPanel;
	public static string PrefabPath;
	public Texture Texture;
}
