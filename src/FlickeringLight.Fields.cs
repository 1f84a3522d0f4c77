using UnityEngine;
using System.Collections;

public partial class FlickeringLight
{
	public AnimationCurve curve;
	public float cycleDuration;
	public float flickrIntensity;
	/// <summary>
	/// keysCount has no range check, and nothing here keeps randMin below randMax.
	/// </summary>
	public int keysCount;
	public float randMax;
	public float randMin;
	public float startVal;
}
