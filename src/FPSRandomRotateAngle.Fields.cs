using UnityEngine;

public partial class FPSRandomRotateAngle
{
	/// <summary>
	/// These are three independent flags, all false by default.
	/// </summary>
	public bool RotateX;
	public bool RotateY;
	public bool RotateZ;
}
