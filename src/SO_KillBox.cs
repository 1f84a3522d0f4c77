/*
 * Kill box volume whose constructor defaults to instant kill, or otherwise 10 damage every 0.5
 * seconds. It is drawn as a wire unit cube colored by InstantKill.
 */
using Vector3 = UnityEngine.Vector3;
using Twitch;
using Twitch.Math;
using UnityEngine;


[AddComponentMenu("Valvafen/Server Objects/Layout/Kill Box")]
public partial class SO_KillBox : ServerObject
{
	public SO_KillBox()
	{
		InstantKill = true;
		SecondsPerTick = 0.5f;
		DamagePerTick = 10;
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		if (InstantKill)
		{
			Gizmos.color = new Color(0.6f, 0.2f, 0.0f, 1.0f);
		}
		else
		{
			Gizmos.color = new Color(1.0f, 0.8f, 0.0f, 1.0f);
		}
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one * 1.0f);
	}

	public OrientedBox GetWorldOrientedBox()
	{
		// The half extents are half the world scale, matching the unit cube; the matrix carries
		// rotation only, since position and extents are passed separately.
		return new OrientedBox(
					transform.position.ToTwitchVector(),
					(transform.lossyScale * 0.5f).ToTwitchVector(),
					Matrix4x4.TRS(Vector3.zero, transform.rotation, Vector3.one).ToTwitchMatrix()
					);
	}
}
