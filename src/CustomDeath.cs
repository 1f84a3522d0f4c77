using System;
using UnityEngine;

/// <summary>
/// A death animation played instead of the ragdoll when a player is killed by one of the listed weapons.
/// </summary>
[Serializable]
public class CustomDeath
{
	public string[] weaponIds = new string[0];
	public AnimationClip clip;
	public string clipName;
	public bool customClipControl;
	public int startFrame;
	public int endFrame;
	public bool loopFrame;
	public int layer;
	public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
	public WrapMode wrapMode = WrapMode.ClampForever;
	public float customSpeed = 1f;
	public float extraWaitTime;
	public GameObject feedbackPrefab;
}
