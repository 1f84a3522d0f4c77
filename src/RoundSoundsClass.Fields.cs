using System;
using UnityEngine;

public partial class RoundSoundsClass
{
	public AudioItem RoundStartCountdownTick;
	public AudioItem RoundEndCountdownTick;
	public GameObject WinMusic;
	public GameObject LoseMusic;
}
