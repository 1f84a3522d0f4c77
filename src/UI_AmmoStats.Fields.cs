using Twitch;
using UnityEngine;

public partial class UI_AmmoStats
{
	public float ammoRingFillTarget;
	public float grenadeRingFillTarget;
	public GrenadeType grenadeType;
	public float maxRingDelta;
	public bool newGrenade;
	public bool newWeapon;
}
