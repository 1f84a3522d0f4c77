/*
 * Optionally gives a transform a random local rotation and position at Awake, picking each axis
 * between the x and y of its range, then stores the resulting defaults. Every frame it adds each
 * curve animation's sampled value to scale, rotation or position. When RotationSpeed is nonzero,
 * it resets rotation to the stored default and turns it by RotationSpeed times the game time since
 * startup, which replaces any curve rotation made that frame.
 */
using System;
 using UnityEngine;

 [AddComponentMenu("Valvafen/Graphics/Simple Animator")]
 public partial class SimpleAnimator : MonoBehaviour
 {
 	[Serializable()]
 	public partial class TransformStartupSettingsClass {
 		
 	}

 	[Serializable()]
 	public partial class CurveBasedAnimationClass {
 		public CurveBasedAnimationClass() {
 			Frequency = 1f;
 			AxialAmplitudes = Vector3.one;
 		}
 	}

 	public void Awake() {
 		if (TransformStartupSettings.RandomRotation) {
 			transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(TransformStartupSettings.RotationRangeX.x, TransformStartupSettings.RotationRangeX.y),
 			                                         UnityEngine.Random.Range(TransformStartupSettings.RotationRangeY.x, TransformStartupSettings.RotationRangeY.y),
 			                                         UnityEngine.Random.Range(TransformStartupSettings.RotationRangeZ.x, TransformStartupSettings.RotationRangeZ.y));
 		}

 		if (TransformStartupSettings.RandomPosition) {
 			transform.localPosition = new Vector3(UnityEngine.Random.Range(TransformStartupSettings.PositionRangeX.x, TransformStartupSettings.PositionRangeX.y),
 			                                       UnityEngine.Random.Range(TransformStartupSettings.PositionRangeY.x, TransformStartupSettings.PositionRangeY.y),
 			                                       UnityEngine.Random.Range(TransformStartupSettings.PositionRangeZ.x, TransformStartupSettings.PositionRangeZ.y));
 		}

 		defaultPosition = transform.localPosition;
 		defaultRotation = transform.localRotation;
 		defaultScale = transform.localScale;
 	}

 	public void Update() {
 		foreach (var curveAnimation in CurveAnimations) {
 			curveAnimation.Timer += Time.deltaTime;

 			// Loops each curve over Frequency seconds; e.g. with Frequency 2 and Timer 1.5 the
 			// curve is sampled at 0.75.
 			if (curveAnimation.Timer > curveAnimation.Frequency) {
 				curveAnimation.Timer = 0f;
 			}

 			// The value is added every frame rather than set, so it acts as a per-frame change
 			// that builds up on the transform.
 			var deltaCurveValue = curveAnimation.Curve.Evaluate(curveAnimation.Timer / curveAnimation.Frequency) * curveAnimation.AxialAmplitudes;

 			if (curveAnimation.ApplyToScale) {
 				transform.localScale += deltaCurveValue;
 			}

 			if (curveAnimation.ApplyToRotation) {
 				transform.Rotate(deltaCurveValue);
 			}

 			if (curveAnimation.ApplyToPosition) {
 				transform.Translate(deltaCurveValue);
 			}
 		}

 		if(RotationSpeed.x != 0 || RotationSpeed.y != 0 || RotationSpeed.z != 0) {
 			transform.localRotation = defaultRotation;
 			transform.Rotate(RotationSpeed*Time.time);
 		}
 	}
 }
