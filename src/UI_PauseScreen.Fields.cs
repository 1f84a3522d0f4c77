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
	/// <summary>
	/// Only NavigationSignal is injected. PopupSignal has no [Inject] and stays null until
	/// assigned.
	/// </summary>
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	public Signal<IPopupData, bool> PopupSignal;
	public event Action OnVisibiltyChanged;
	public GameObject CenterAnchor;
	public GameObject ResumeButton;
	public GameObject SettingsButton;
	public GameObject QuitButton;
	public UITextField pauseText;
	public UITextField subText;
	public float timeWentVisible;
}
