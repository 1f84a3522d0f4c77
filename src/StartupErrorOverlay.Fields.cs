using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.impl;

public partial class StartupErrorOverlay
{
	/// <summary>
	/// Static, so every scene sees the same overlay; it stays null until something assigns it.
	/// </summary>
	public static StartupErrorOverlay _instance;
	public RawImage bg;
	public GameObject buttonSpacer;
	public Texture2D defaultBg;
	public Text errorText;
	public Text errorTitle;
	public Button exitButton;
	public bool isShowing;
	public GameObject nguiRoot;
	public Button retryButton;
}
