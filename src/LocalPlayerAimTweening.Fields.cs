using UnityEngine;
using System;

public partial class LocalPlayerAimTweening
{
	public float currentLerp; // also: int=1
	public float currentLerpSeconds;
	public Vector2 CurrentOffset;
	public int RecoilMaxDistance;
	public float RecoilMovementSeconds;
	public float RecoilRecoveryPixelsPerSecond;
}
