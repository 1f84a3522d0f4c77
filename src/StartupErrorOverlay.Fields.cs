using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.impl;

public partial class StartupErrorOverlay
{
	public static StartupErrorOverlay _instance;
	public bool isShowing;
	public GameObject nguiRoot;
}
