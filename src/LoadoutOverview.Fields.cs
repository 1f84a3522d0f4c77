using strange.extensions.signal.impl;
using Twitch;
using UnityEngine;

public partial class LoadoutOverview
{
	public Signal OnDataBoundSignal;
	public static string PREFAB_PATH;
}
