using System.Collections.Generic;
using UnityEngine;

public partial class RemotePlayerAnimation
{
	public bool alwaysAnimate;
	public Animation anim;
	public AnimationCurve actualLookAnimStraight;
	public AnimationCurve legRealignmentSpeed;
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	private List<string> StartingAnimations = new List<string>();
	public float baseCrawlSpeed;
	public float baseCrawStrafeSpeed;
	public float baseRunSpeed;
	public float baseSprintSpeed;
	public float baseStrafeSpeed;
	public float baseWalkSpeed;
	public float GoRagdollAt;
	public Transform grenadeThrowTransform;
	public float legRealignmentDuration;
	public float PwnDuration;
	public float PwnStartedAt;
	public float runWalkThreshold;
	public float torsoTwistFreedom;
	public Transform upperMixingTransform;
}
