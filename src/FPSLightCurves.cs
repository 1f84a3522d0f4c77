/*
 * Drives this object's Light from LightCurve, restarting from curve time 0 each time the object is
 * enabled.
 */
using UnityEngine;

public partial class FPSLightCurves : MonoBehaviour {

	private void Awake () {
		lightSource = GetComponent<Light> ();
		lightSource.intensity = LightCurve.Evaluate(0);
	}


	private void OnEnable () {
		startTime  = Time.time;
		canUpdate = true;
	}
	
	private void Update () {
		float time = Time.time - startTime;
		
		if (canUpdate) {
			// Curve time is normalised; with GraphTimeMultiplier 2, at 1 s the curve is read at
			// 0.5.
			float Val = LightCurve.Evaluate( time/GraphTimeMultiplier )*GraphIntensityMultiplier;
			lightSource.intensity = Val;
		}
		// The frame that reaches the end still updates once before updates stop.
		if (time >= GraphTimeMultiplier) canUpdate =false;
	}
}
