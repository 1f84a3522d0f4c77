/*
 * Serializable recoil tuning: per-shot recoil, a decay rate, a magnitude rectangle, and four
 * curves for path and bounds, each defaulting to an ease-in-out from 0 to 1.
 */
using UnityEngine;
using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using EasyAntiCheat;

[Serializable]
public class WeaponRecoilSerialization
{
	public float RecoilPerShot = 10;
	public float RecoilDecayPerSecond = 50;
	public Rect Magnitude = new Rect(0,0,0,0);
	public AnimationCurve PathX = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve PathY = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve BoundsWidth = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve BoundsHeight = AnimationCurve.EaseInOut(0, 0, 1, 1);
}
