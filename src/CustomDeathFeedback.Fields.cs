using UnityEngine;

public partial class CustomDeathFeedback
{
	/// <summary>
	/// clipName and feedbackAudioClip are separate fields, and nothing here ties one to the other.
	/// </summary>
	public string clipName;
	public AudioClip feedbackAudioClip;
	public ParticleSystem feedbackParticleSystem;
}
