using Twitch;
using Twitch.Math;
using UnityEngine;

public partial class SO_KillSphere
{
	public int DamagePerTick;
	public bool InstantKill;
	public float Radius;
	public float SecondsPerTick;
}
