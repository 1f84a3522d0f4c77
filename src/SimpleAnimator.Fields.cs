using System;
using UnityEngine;

public partial class SimpleAnimator
{
	public Vector3 defaultPosition;
	public Quaternion defaultRotation;
	public Vector3 defaultScale;
	public Vector3 RotationSpeed;
	/// <summary>
	/// Allocated up front, so it is never null after construction.
	/// </summary>
	public TransformStartupSettingsClass TransformStartupSettings = new TransformStartupSettingsClass();
	/// <summary>
	/// Starts as an empty array, so iterating it needs no null check when nothing is configured.
	/// </summary>
	public CurveBasedAnimationClass[] CurveAnimations = new CurveBasedAnimationClass[0];

	public partial class TransformStartupSettingsClass
	{
		public bool RandomRotation;
		public Vector2 RotationRangeX;
		public Vector2 RotationRangeY;
		public Vector2 RotationRangeZ;
		public bool RandomPosition;
		public Vector2 PositionRangeX;
		public Vector2 PositionRangeY;
		public Vector2 PositionRangeZ;
	}

	public partial class CurveBasedAnimationClass
	{
		public AnimationCurve Curve;
		public float Frequency;
		public float Timer;
		public Vector3 AxialAmplitudes;
		public bool ApplyToScale;
		public bool ApplyToRotation;
		public bool ApplyToPosition;
	}
}
