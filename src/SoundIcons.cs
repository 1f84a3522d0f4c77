using System;
using UnityEngine;

[Serializable]
public class RoundSoundsClass
{
}
[Serializable]
public class MenuSoundsClass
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
