using System;
using UnityEngine;
using UnityEngine.Audio;

public partial class LocSoundPack
{
	public static AssetBundleRequest Async;
	public static LocSoundPack Instance;
	public static float LoadedPercentage;
}
