using Twitch;
using UnityEngine;

public partial class UI_AmmoStats
{
	public UIFilledSprite AmmoRing;
	public UIFilledSprite GrenadeRing;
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
