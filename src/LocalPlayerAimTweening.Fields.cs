using UnityEngine;
using System;

public partial class LocalPlayerAimTweening
{
	public float currentLerp;
	public float currentLerpSeconds;
	/// <summary>
	/// Differs from the private currentOffset only by case; they are two separate fields.
	/// </summary>
	public Vector2 CurrentOffset;
	public int RecoilMaxDistance;
	public float RecoilMovementSeconds;
	public float RecoilRecoveryPixelsPerSecond;
	private Vector2 currentOffset;
	private Vector2 currentStart;
	public AnimationCurve RecoilMovementCurve = new AnimationCurve();
	public float AdsZoomRecoilMultiplier = 1f;
	public float MinRecoilRecoverySeconds;
}
