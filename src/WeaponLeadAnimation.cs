/*
 * Makes a weapon lag behind mouse look: each look delta tilts the object against the motion, and
 * LateUpdate eases the tilt back to zero within clamp limits. Awake needs LocalPlayer.Instance and
 * its SimpleMouseLook.
 */
using UnityEngine;

public partial class WeaponLeadAnimation : MonoBehaviour
{
	private void Awake()
	{
		this.simpleMouseLook = LocalPlayer.Instance.GetComponent<SimpleMouseLook>();
		this.simpleMouseLook.OnLook += this.HandleMouseLook;
	}

	private void HandleMouseLook(float horizDelta, float vertDelta)
	{
		if (!LocalPlayer.Instance.IsZooming)
		{
			this.objectToAnimate.localEulerAngles += new Vector3(-vertDelta * this.rotationSpeed, -horizDelta * this.rotationSpeed, 0f);
		}
	}

	private void LateUpdate()
	{
		Vector3 localEulerAngles = this.objectToAnimate.localEulerAngles;
		// Maps 0..360 to -180..180, so 350 becomes -10 and recentring and clamping work on signed
		// angles.
		if (localEulerAngles.x > 180f)
		{
			localEulerAngles.x -= 360f;
		}
		if (localEulerAngles.y > 180f)
		{
			localEulerAngles.y -= 360f;
		}
		// While zooming the factor is 1, which snaps the tilt to zero.
		localEulerAngles = Vector3.Slerp(localEulerAngles, Vector3.zero, (!LocalPlayer.Instance.IsZooming) ? this.recenterSpeed : 1f);
		localEulerAngles.x = Mathf.Clamp(localEulerAngles.x, this.rotationClamp.xMin, this.rotationClamp.xMax);
		localEulerAngles.y = Mathf.Clamp(localEulerAngles.y, this.rotationClamp.yMin, this.rotationClamp.yMax);
		localEulerAngles.z = 0f;
		this.objectToAnimate.localEulerAngles = localEulerAngles;
	}
}
