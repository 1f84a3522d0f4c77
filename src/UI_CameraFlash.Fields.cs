using UnityEngine;
using Twitch;

public partial class UI_CameraFlash
{
	public GUITexture background;
	public bool isVisible;
	public float secondsToDisplay; // also: int=4
}
