using UnityEngine;

internal partial class OverrideSoundSettings
{
	/// <summary>
	/// The class is internal, so only its own assembly can use it.
	/// </summary>
	public WorldAudioManager.AudioSourceType sourceType;
}
