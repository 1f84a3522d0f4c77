using UnityEngine;

public partial class CapturePointFencePost
{
	public Vector3 lastKnownPosition;
}
