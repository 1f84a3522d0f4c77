using UnityEngine;
using Twitch;

public partial class UI_CameraFlash
{
	public GUITexture background;
	public float fadeTime;
	public bool isVisible;
	public float secondsToDisplay;
}
