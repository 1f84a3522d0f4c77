using UnityEngine;
using Twitch.DataContracts;
using Twitch;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using System;

public partial class CrateDetailsPanel
{
	public string ID;
	public static string PrefabPath;
	public Texture Texture;
}
