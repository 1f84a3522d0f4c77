using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Twitch;
using UnityEngine;

public partial class UI_PauseScreen
{
	public Dictionary<GameObject, Action<GameObject>> buttons;
	public float CenterButtonHeight;
	public float DelayAfterSettingsScreen;
	public NavigationSignal NavigationSignal;
	public PopupSignal PopupSignal; // also: Signal<IPopupData, bool>=3
	public float timeWentVisible;
}
