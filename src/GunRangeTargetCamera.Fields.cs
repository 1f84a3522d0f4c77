using UnityEngine;

public partial class GunRangeTargetCamera
{
	public GunRangeTargetCollider DefaultTarget;
	/// <summary>
	/// Defaults to Vector3.zero until assigned.
	/// </summary>
	public Vector3 endPosition;
}
