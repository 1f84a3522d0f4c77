using System.Collections;
using IxroNix;
using UnityEngine;

public partial class MagmaAnimation
{
	public AudioClip[] audioClips = new AudioClip[0];
	public AudioSource audioSource;
	public Light lightTarget;
	private float defaultLightIntensity;
	public ParticleSystem[] particles = new ParticleSystem[0];
	/// <summary>
	/// Unity's AnimationCurve.Evaluate returns 0 on a curve with no keys, so these four curves
	/// yield 0 until keyed.
	/// </summary>
	public AnimationCurve delay = new AnimationCurve();
	public AnimationCurve stay = new AnimationCurve();
	public AnimationCurve inCurve = new AnimationCurve();
	public AnimationCurve outCurve = new AnimationCurve();
	public float inTime;
	public float lightAmplitude;
	public float lightFrequency;
	public float outTime;
}
