using UnityEngine;

internal partial class SimpleAudioSource
{
	public AudioClip audioClip;
	public UnityEngine.Audio.AudioMixerGroup overrideMixer;
	public bool PlayOnStart;
	public WorldAudioManager.AudioSourceType sourceType;
}
