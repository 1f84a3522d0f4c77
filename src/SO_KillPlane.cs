/*
 * Kill plane whose constructor defaults to instant kill, or otherwise 10 damage every 0.5 seconds.
 * It exposes itself as a world plane through its position, with transform.up as the normal.
 */
using Vector3 = UnityEngine.Vector3;
using Twitch;
using Twitch.Math;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Kill Plane")]
public partial class SO_KillPlane : ServerObject
{
	public SO_KillPlane()
	{
		InstantKill = true;
		SecondsPerTick = 0.5f;
		DamagePerTick = 10;

		GizmoScale = 20.0f;
	}

	public void OnDrawGizmosSelected()
	{
		Vector3 v1 = new Vector3( 1.0f, 0.0f,  1.0f) * GizmoScale;
		Vector3 v2 = new Vector3(-1.0f, 0.0f,  1.0f) * GizmoScale;
		Vector3 v3 = new Vector3( 1.0f, 0.0f, -1.0f) * GizmoScale;
		Vector3 v4 = new Vector3(-1.0f, 0.0f, -1.0f) * GizmoScale;

		// The gizmo is a square of side 2 × GizmoScale (40 units by default) in local XZ, before
		// transform scaling. All six corner-to-corner lines are drawn, both diagonals included.
		Gizmos.matrix = transform.localToWorldMatrix;
		if (InstantKill)
		{
			Gizmos.color = new Color(0.6f, 0.2f, 0.0f, 1.0f);
		}
		else
		{
			Gizmos.color = new Color(1.0f, 0.8f, 0.0f, 1.0f);
		}
		Gizmos.DrawLine(v1, v2);
		Gizmos.DrawLine(v1, v3);
		Gizmos.DrawLine(v1, v4);

		Gizmos.DrawLine(v2, v3);
		Gizmos.DrawLine(v2, v4);

		Gizmos.DrawLine(v3, v4);
	}

	public UnityEngine.Plane GetWorldPlane()
	{
		return new UnityEngine.Plane(transform.up, transform.position);
	}
}
