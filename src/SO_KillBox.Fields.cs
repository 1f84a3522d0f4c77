using Vector3 = UnityEngine.Vector3;
using Twitch;
using Twitch.Math;
using UnityEngine;

public partial class SO_KillBox
{
	public int DamagePerTick;
	public bool InstantKill;
	public float SecondsPerTick;
}
