using System;
using UnityEngine;

public partial class SpectatorCameraMount
{
	public float CameraMouseSpeed;
	/// <summary>
	/// Each minimum and maximum pair bounds one rotation range; keep the minimum at or below the
	/// maximum.
	/// </summary>
	public float HorizMaximumRotation;
	public float HorizMinimumRotation;
	public bool HorizMouseControl;
	public float HorizPanSpeed;
	public GameObject Mount;
	public int SortIndex;
	public float startingHorizPanSpeed;
	public float startingHorizRotation;
	public Quaternion startingRotation;
	public float startingVertPanSpeed;
	public float startingVertRotation;
	public float VertMaximumRotation;
	public float VertMinimumRotation;
	public bool VertMouseControl;
	public float VertPanSpeed;
}
