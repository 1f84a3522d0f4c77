using System;
using UnityEngine;

/// <summary>
/// Turns the player with the mouse: yaw on this object, pitch on its camera. AdditionalOffsetX/Y
/// (degrees) are added on top, e.g. an aim tween's offset.
/// </summary>
public class SimpleMouseLook : MonoBehaviour
{
	public event Action<float, float> OnLook;

	public float sensitivityX = 5f;
	public float sensitivityY = 5f;
	public float minimumY = -85f;
	public float maximumY = 85f;
	public float AdditionalOffsetX;
	public float AdditionalOffsetY;

	float rotationX;
	float rotationY;

	// Takes the current pose as the look angles, e.g. after a respawn or teleport.
	public void UpdateRotationsFromTransform()
	{
		rotationX = transform.localEulerAngles.y;
		Camera cam = GetComponentInChildren<Camera>();
		if (cam != null)
		{
			float pitch = cam.transform.localEulerAngles.x;
			rotationY = -(pitch > 180f ? pitch - 360f : pitch);
		}
	}

	private void Update()
	{
		float horizDelta = Input.GetAxis("Mouse X") * sensitivityX;
		float vertDelta = Input.GetAxis("Mouse Y") * sensitivityY;
		rotationX += horizDelta;
		rotationY = Mathf.Clamp(rotationY + vertDelta, minimumY, maximumY);

		transform.localEulerAngles = new Vector3(0f, rotationX + AdditionalOffsetX, 0f);
		Camera cam = GetComponentInChildren<Camera>();
		if (cam != null && cam.transform != transform)
		{
			cam.transform.localEulerAngles = new Vector3(-(rotationY + AdditionalOffsetY), 0f, 0f);
		}

		if (OnLook != null && (horizDelta != 0f || vertDelta != 0f))
		{
			OnLook(horizDelta, vertDelta);
		}
	}
}
