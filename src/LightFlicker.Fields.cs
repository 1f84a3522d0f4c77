using UnityEngine;

public partial class LightFlicker
{
	public bool flickerOn;
	public float secondsTillNextFlicker;
	public float MinIntensity;
	public float MaxIntensity;
	/// <summary>
	/// An empty array rather than null, so Length checks need no null test.
	/// </summary>
	public AudioClip[] FlickerSounds = new AudioClip[0];
	public float MinSecondsToFlicker;
	public float MaxSecondsToFlicker;
}
