using System;
using UnityEngine;

public partial class SimpleAnimator
{
	public Vector3 defaultPosition;
	public Quaternion defaultRotation;
	public Vector3 defaultScale;
	public float RotationSpeed;
}
