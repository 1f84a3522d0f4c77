using Twitch;
using UnityEngine;

public partial class UI_AmmoStats
{
	public UISprite AmmoRing;
	public UISprite GrenadeRing;
	public UITextField MagAmmoText;
	public UITextField AmmoLeftText;
	public UITextField GrenadeText;
	public float ammoRingFillTarget;
	public float grenadeRingFillTarget;
	public GrenadeType grenadeType;
	public float maxRingDelta;
	public bool newGrenade;
	public bool newWeapon;
}
