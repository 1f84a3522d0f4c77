using Twitch;
using UnityEngine;
using strange.extensions.signal.impl;
using System;

public partial class LoadingOverlay
{
	public float alpha; // also: int=2
	public static Texture2D bgImage;
	public Texture2D blackoutTexture; // also: Texture=2
	public Action ButtonAction;
	public GUIStyle buttonStyle;
	public string ButtonText;
	public float buttonWidth; // also: int=1
	public float changeLoadingHintAt;
	public string debugText;
	public bool fadingIn;
	public bool fetchedImage;
	public static Font Font;
	public float headerAlpha;
	public GUIStyle headerShadowStyle;
	public string headerText;
	public GUIStyle headerTextStyle;
	public float HeaderYOffset;
	public Texture2D image; // also: Texture=2
	public static LoadingOverlay Instance;
	public GUIStyle largeShadowStyle;
	public string largeText;
	public GUIStyle largeTextStyle;
	public float loadingBarHeight;
	public static Texture LoadingBarTexture;
	public float loadingBarWidth; // also: int=2
	public string loadingHint;
	public GUIStyle loadingHintStyle;
	public Texture2D logo; // also: Texture=2
	public Signal OverlayFadeInCompleteSignal;
	public GUIStyle overlayStyle;
	public float percentage; // also: int=3
	public float prevAlpha;
	public bool shouldDraw;
	public GUIStyle smallShadowStyle;
	public string smallText;
	public GUIStyle smallTextStyle;
	public static FontStyle Style;
	public int TextYOffset;
	public WebTexture webTexture;
	public static Font DefaultFont;
	public static FontStyle DefaultStyle;
	public static Texture DefaultLoadingBarTexture;
	public Texture2D logoBackup;
	public GameObject test;
	public Texture2D overlayTexture;
}
