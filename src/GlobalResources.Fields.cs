using System;
using Twitch.DataContracts;
using UnityEngine;

public partial class GlobalResources
{
	public AudioItem ConsumableUsedSound;
	public static GameObject prefab;
	public static GlobalResources singleton;
}
