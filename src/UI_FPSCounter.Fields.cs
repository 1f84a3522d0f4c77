using System;
using UnityEngine;

public partial class UI_FPSCounter
{
	public float accum;
	/// <summary>
	/// Per instance rather than static, so each counter keeps its own flag.
	/// </summary>
	public bool alreadyCreated;
	public bool displayLowestFPS;
	public int frames;
	public float updateInterval = 0.5f;
	public float longestDelta;
	public float timeleft;
}
