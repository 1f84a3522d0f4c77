/*
 * Beam that pushes the local player along its axis while they are inside a cylinder of Radius and
 * Height rising from this object along its rotated up direction; selecting it draws that cylinder.
 */
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Tractor Beam")]
public partial class SO_TractorBeam : ServerObject
{
	//PUBLIC VARS
	public float Height = 10;
	public float Radius = 1;
	public float Speed = 8;

	public void OnDrawGizmosSelected()
	{
		EndPoint = transform.rotation * new Vector3( 0.0f, Height, 0.0f );

		// Crossing with the axis makes each offset perpendicular to it, so the rings lie around
		// the axis at Radius.
		Vector3 firstOffset = Vector3.Cross( EndPoint, transform.rotation * Vector3.forward ).normalized * Radius;
		Vector3 lastOffset = firstOffset;

		// Sixteen steps of π/8 (22.5°) go once around; the two lines after the loop close both
		// rings.
		for( float i = 0f; i < 16f; i += 1f )
		{
			Vector3 offset = transform.rotation * new Vector3( Mathf.Sin( i / 8f * Mathf.PI ), 0.0f, Mathf.Cos( i / 8f * Mathf.PI ) );
			offset = Vector3.Cross( EndPoint, offset ).normalized * Radius;

			DrawLineWithOffset( lastOffset, offset );
			lastOffset = offset;
		}

		Gizmos.DrawLine( transform.position + lastOffset, transform.position + firstOffset );
		Gizmos.DrawLine( transform.position + EndPoint + lastOffset, transform.position + EndPoint + firstOffset );
	}

	private void DrawLineWithOffset( Vector3 lastOffset, Vector3 offset )
	{
		Gizmos.DrawLine( transform.position + offset, transform.position + EndPoint + offset );
		Gizmos.DrawLine( transform.position + lastOffset, transform.position + offset );
		Gizmos.DrawLine( transform.position + EndPoint + lastOffset, transform.position + EndPoint + offset );
		Gizmos.DrawLine( transform.position + EndPoint, transform.position + EndPoint + offset );
		Gizmos.DrawLine( transform.position, transform.position + offset );
	}

	public void Update()
	{
		if( LocalPlayer.Instance != null )
		{
			EndPoint = transform.rotation * new Vector3( 0.0f, Height, 0.0f );
			bool isInCylinder = MathUtilities.PointWithinCylinder( LocalPlayer.Instance.transform.position, transform.position, transform.position + EndPoint, Radius );
			if( isInCylinder )
			{
				// Velocity is set every frame while the player is inside, so they move along the
				// axis at Speed, e.g. 8 units/s.
				LocalPlayer.Instance.characterMotor.SetVelocity( EndPoint.normalized * Speed );
			}
		}
	}
}
