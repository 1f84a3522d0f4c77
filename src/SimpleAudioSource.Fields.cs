using UnityEngine;

internal partial class SimpleAudioSource
{
	public AudioClip audioClip;
	public bool PlayOnStart;
}
