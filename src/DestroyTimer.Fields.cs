using UnityEngine;

public partial class DestroyTimer
{
	/// <summary>
	/// destroyTime and duration both start at 0, and neither is derived from the other in this
	/// file.
	/// </summary>
	public float destroyTime;
	public float duration;
	public bool manuallyDisabledButStillUsable;
}
