using Twitch;
using UnityEngine;

public partial class UI_GrenadeStats
{
	public GUITexture background;
	public float defaultIconX;
	public GUITexture grenadeIcon;
	public GrenadeType grenadeType;
	public bool isVisible;
	public GUIText quantityField;
}
