using UnityEngine;
using Twitch;
using strange.extensions.signal.impl;

public partial class WeaponTreeMidLevel
{
	public UnityEngine.UI.Image Image;
	public Signal<string> MidLevelWeaponSelectedSignal;
}
