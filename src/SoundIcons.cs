/*
 * Serializable sound groups: SoundsClass holds round and menu groups plus two wave-mode clips.
 */
using System;
using UnityEngine;

[Serializable]
public partial class RoundSoundsClass
{
}
[Serializable]
public partial class MenuSoundsClass
{
}
[Serializable]
public class SoundsClass
{
	public RoundSoundsClass Round;
	public MenuSoundsClass Menu;
	public AudioClip WaveGameModeWaveStart;
	public AudioClip WaveGameModeBaseDamaged;
}
