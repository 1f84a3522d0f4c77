/*
 * Keeps a light off and, after a random wait, flashes it for a single frame at a random intensity
 * with an optional random sound, then draws the next wait. Update alternates between counting down
 * and switching the light back off.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Props/Light Flicker")]
[RequireComponent(typeof(Light))]
public partial class LightFlicker : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<Light>().enabled = false;
		this.CalcNextFlicker();
	}

	private void Update()
	{
		if (!this.flickerOn)
		{
			this.secondsTillNextFlicker -= Time.deltaTime;
			if (this.secondsTillNextFlicker <= 0f)
			{
				this.flickerOn = true;
				base.GetComponent<Light>().enabled = true;
				base.GetComponent<Light>().intensity = Random.Range(this.MinIntensity, this.MaxIntensity);
				if (this.FlickerSounds.Length > 0)
				{
					// Integer Random.Range excludes the upper bound, so the index always lies
					// within the array.
					int num = Random.Range(0, this.FlickerSounds.Length);
					AudioClip clip = this.FlickerSounds[num];
					if (clip != null)
					{
						AudioSource.PlayClipAtPoint(clip, base.GetComponent<Light>().transform.position);
					}
				}
				this.CalcNextFlicker();
			}
		}
		else
		{
			base.GetComponent<Light>().enabled = false;
			this.flickerOn = false;
		}
	}

	private void CalcNextFlicker()
	{
		this.secondsTillNextFlicker = Random.Range(this.MinSecondsToFlicker, this.MaxSecondsToFlicker);
	}
}
