using System;
using UnityEngine;

public partial class UI_FPSCounter
{
	public float accum; // also: int=3
	public bool alreadyCreated;
	public bool displayLowestFPS;
	public int frames;
	public float updateInterval = 0.5f;
	public float longestDelta; // also: int=3
	public float timeleft; // also: double=1, int=3
}
