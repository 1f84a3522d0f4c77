/*
 * Loops a burst forever while enabled. After a random delay it plays every particle system and a
 * random clip, fades the optional light in, flickers it with Perlin noise for a random time, stops
 * the particles and fades the light out. OnEnable saves the light's intensity as the peak and
 * zeroes it before the loop starts.
 */
using System.Collections;
using IxroNix;
using UnityEngine;

public partial class MagmaAnimation : MonoBehaviour
{
	private void OnEnable()
	{
		if (this.lightTarget != null)
		{
			this.defaultLightIntensity = this.lightTarget.intensity;
			this.lightTarget.intensity = 0f;
		}
		base.StartCoroutine(this.DoEffect());
	}

	private IEnumerator DoEffect()
	{
		int tween = -1;
		for (;;)
		{
			// The delay curve maps a uniform random value in 0..1 to seconds, and stay does the
			// same for the burst length.
			yield return new WaitForSeconds(this.delay.Evaluate(Random.value));
			for (int i = 0; i < this.particles.Length; i++)
			{
				this.particles[i].Play();
			}
			if (this.audioClips.Length > 0)
			{
				this.audioSource.PlayOneShot(UtilityTG.GetRandomEntry<AudioClip>(this.audioClips));
			}
			if (this.lightTarget != null)
			{
				tween = SingletonBehaviour<TweenTGManager>.Instance.StartTween(this.inTime, delegate(float t)
				{
					this.lightTarget.intensity = this.defaultLightIntensity * this.inCurve.Evaluate(t);
				});
				yield return new WaitForTween(tween);
			}
			float doneTime = this.stay.Evaluate(Random.value) + Time.time;
			while (doneTime > Time.time)
			{
				if (this.lightTarget != null)
				{
					// Perlin noise lies roughly in 0..1, so intensity stays between default minus
					// lightAmplitude and default.
					this.lightTarget.intensity = this.defaultLightIntensity - Mathf.PerlinNoise(0f, Time.time * this.lightFrequency) * this.lightAmplitude;
				}
				yield return null;
			}
			for (int j = 0; j < this.particles.Length; j++)
			{
				this.particles[j].Stop();
			}
			if (this.lightTarget != null)
			{
				tween = SingletonBehaviour<TweenTGManager>.Instance.StartTween(this.outTime, delegate(float t)
				{
					// Clamped so the fading light never goes below 0 or above its saved intensity.
					this.lightTarget.intensity = Mathf.Clamp(this.outCurve.Evaluate(t) * (this.defaultLightIntensity - Mathf.PerlinNoise(0f, Time.time * this.lightFrequency) * this.lightAmplitude), 0f, this.defaultLightIntensity);
				});
				yield return new WaitForTween(tween);
			}
		}
	}
}
