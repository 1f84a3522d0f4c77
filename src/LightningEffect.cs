/*
 * Runs a loop for as long as the application is playing. Each pass picks a random lightning size
 * between 2 and 800, applies it as the particle start size, and plays the particles. It plays a
 * sound chosen for the size band, waits a random real-time delay, and then stops the particles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class LightningEffect : MonoBehaviour 
{
	private void Start() {
		StartCoroutine(PlayLightningEffect());
	}

	IEnumerator PlayLightningEffect() {
		while (Application.isPlaying) {
			float newLightningLevelSize = UnityEngine.Random.Range(2f, 800f);
			ParticleSystem.MainModule particleSystem = particleSys.main;
			particleSystem.startSize = newLightningLevelSize;
			particleSys.Play();
			WorldAudioManager.Instance.PlayAudio(GetCorrectAudioClip(newLightningLevelSize), WorldAudioManager.AudioSourceType.World_global, transform);
			yield return new WaitForRealSeconds(UnityEngine.Random.Range(lightningDelay.minSeconds, lightningDelay.maxSeconds));
			particleSys.Stop();
		}
	}

	private AudioClip GetCorrectAudioClip(float value) {
		for (int i = 0; i < LightningThresholdLevels.Count; i++) {
			// The first band whose inclusive range contains the value wins; if no band matches, a
			// null clip is passed to PlayAudio.
			if (value <= LightningThresholdLevels[i].maxValue && value >= LightningThresholdLevels[i].minValue ) {
				return RandomizeLightningLevelSound(i);
			}
		}
		Debug.Log("Could not find lightning audio clip");
		return null;
	}

	private AudioClip RandomizeLightningLevelSound(int thresholdIndex) {
		// The band index also selects the entry in lightningAudioList. The integer Random.Range
		// excludes its maximum, so the index stays within that list.
		int clipIndex = UnityEngine.Random.Range(0, lightningAudioList[thresholdIndex].lightningAudioList.Count);
		return lightningAudioList[thresholdIndex].lightningAudioList[clipIndex];
	}
}
