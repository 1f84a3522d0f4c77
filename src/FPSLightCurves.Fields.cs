using UnityEngine;

public partial class FPSLightCurves
{
	public bool canUpdate;
	/// <summary>
	/// The two multipliers have no initializer, so they are 0, not 1, unless set.
	/// </summary>
	public float GraphTimeMultiplier;
	public Light lightSource;
	public float startTime;
	public AnimationCurve LightCurve;
	public float GraphIntensityMultiplier;
}
