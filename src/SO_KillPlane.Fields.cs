using Vector3 = UnityEngine.Vector3;
using Twitch;
using Twitch.Math;
using UnityEngine;

public partial class SO_KillPlane
{
	public int DamagePerTick;
	public float GizmoScale;
	public bool InstantKill;
	public float SecondsPerTick;
}
