/*
 * Teleports the local player from this pad to one of its exit pads when they step inside
 * TriggerRadius, optionally launching them with the exit's EjectionVector. Update detects entry,
 * GetNextExit picks the destination at random or in turn, and the move is applied as a
 * position-sync plus velocity action message; enter and exit effects then play at both pads. The
 * playerWasInLastFrame flag, set on both ends, makes a teleport fire only on entry. Selecting a
 * pad in the editor draws its radius, exit links and ejection arc.
 */
using System;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using System.Collections.Generic;
using Twitch;

[AddComponentMenu("Valvafen/Server Objects/Layout/Teleporter")]
public partial class SO_Teleporter : ServerObject
{
	//PUBLIC VARS
	public List<SO_Teleporter> Exits = new List<SO_Teleporter>(1);
	public float TriggerRadius = 1;
	public Vector3 EjectionVector = new Vector3(0, 0, 0);
	public EditorCurveSettings editorCurveSettings = new EditorCurveSettings();

	void Start()
	{
		// Drops unassigned exits so GetNextExit only indexes real teleporters.
		Exits.RemoveAll( n => n == null );
	}

	public void OnDrawGizmosSelected()
	{
		if( TriggerRadius > 0.0f )
		{
			// draw src sphere
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.color = new Color( 1f, 2f, 1f, 0.5f );
			Gizmos.DrawSphere( transform.position, 0.02f );
			Gizmos.color = new Color( 0f, 0.8f, 1f, 0.3f );
			Gizmos.DrawSphere( transform.position, TriggerRadius );
			Gizmos.color = new Color( 0f, 0.8f, 1f, 0.8f );
			Gizmos.DrawWireSphere( transform.position, TriggerRadius );
		}

		foreach( SO_Teleporter exit in Exits )
		{
			if( exit == null )
			{
				continue;
			}
			Gizmos.color = new Color( 0.8f, 0.8f, 0.0f, 1.0f );
			GizmosUtilities.DrawLine( transform.position, exit.transform.position, new Color( 0.0f, 0.8f, 1.0f, 1.0f ), new Color( 0.8f, 0.6f, 0.0f, 1.0f ) );
		}

		// draw ejection trajectory
		if( Vector3Utilities.LengthSquared( EjectionVector ) > 0.0f )
		{
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.color = new Color( 0.3f, 1.0f, 0.0f, 1.0f );
			float gravityPerSecond = editorCurveSettings.Gravity * 100;
			Vector3 offsetVector = EjectionVector;
			offsetVector.z *= 1.0f - editorCurveSettings.AirControlFactor;
			offsetVector.x *= 1.0f - editorCurveSettings.AirControlFactor;
			Vector3 start = transform.position;
			Vector3 end = transform.position;
			// The arc is drawn for a fixed number of fixed-timestep steps in world space rather
			// than until it lands.
			for( int i = 0; i < editorCurveSettings.DrawIterations; i++ )
			{
				offsetVector.y -= gravityPerSecond * Time.fixedDeltaTime;
				end = start + offsetVector * Time.fixedDeltaTime;
				Gizmos.DrawLine( start, end );

				start = end;
			}
		}
	}

	public void Update()
	{
		if( LocalPlayer.Instance != null )
		{
			float magSqrt = Vector3Utilities.LengthSquared( LocalPlayer.Instance.transform.position - transform.position );
			if( magSqrt < TriggerRadius * TriggerRadius )
			{
				// Acting only on entry keeps a player standing inside the radius from teleporting
				// every frame.
				if( !playerWasInLastFrame )
				{
					SO_Teleporter dest = GetNextExit();
					// With no exits the flag stays clear, so the lookup repeats every frame while
					// the player is inside.
					if( dest != null )
					{
						playerWasInLastFrame = true;
						// Marking the destination stops the player, who arrives inside its radius,
						// from being sent straight back.
						dest.playerWasInLastFrame = true;

						UpdateLocalPlayerActions message = new UpdateLocalPlayerActions();

						// apply position
						ServerToLocalPlayer.PositionSync actionPositionSync = new ServerToLocalPlayer.PositionSync();
						actionPositionSync.Position = Vector3Utilities.ToTwitchVector( dest.transform.position );
						actionPositionSync.LookAt = Vector3Utilities.ToTwitchVector( dest.transform.forward );
						actionPositionSync.SyncId = 0;
						message.Actions.Add( actionPositionSync );

						// apply velocity
						if( Vector3Utilities.LengthSquared( dest.EjectionVector ) > 0.0f )
						{
							ServerToLocalPlayer.ApplyVelocity actionApplyVelocity = new ServerToLocalPlayer.ApplyVelocity();
							actionApplyVelocity.Velocity = Vector3Utilities.ToTwitchVector( dest.EjectionVector );
							message.Actions.Add( actionApplyVelocity );
							Debug.Log( "Apply Velocity: " + actionApplyVelocity.Velocity );
						}

						// The actions are handed straight to the local player.
						LocalPlayer.Instance.ProcessUpdateLocalPlayerActions( message );

						TriggerEnter();
						dest.TriggerExit();
					}
				}
			}
			else
			{
				playerWasInLastFrame = false;
			}
		}
	}

	private SO_Teleporter GetNextExit()
	{
		if( Exits.Count == 0 )
		{
			return null;
		}

		if( ExitSelection == TeleporterExitSelection.Random )
		{
			// Random
			int newRandomIndex = UnityEngine.Random.Range( 0, Exits.Count );
			return Exits[ newRandomIndex ];
		}
		else
		{
			// Consecutive
			lastUsedIndex++;
			// Round-robin: with three exits and lastUsedIndex 2, the index becomes 3 and wraps to
			// 0.
			if( lastUsedIndex >= Exits.Count )
			{
				lastUsedIndex = 0;
			}
			return Exits[ lastUsedIndex ];
		}
	}

	public void TriggerEnter()
	{
		if( EnterTeleporterSound != null )
		{
			AudioItem.Create( EnterTeleporterSound, transform );
		}
		if( EnterTeleporterSpawnEffect != null )
		{
			Instantiate( EnterTeleporterSpawnEffect, transform.position, transform.rotation );
		}
	}

	public void TriggerExit()
	{
		if( ExitTeleporterSound != null )
		{
			AudioItem.Create( ExitTeleporterSound, transform );
		}
		if( ExitTeleporterSpawnEffect != null )
		{
			Instantiate( ExitTeleporterSpawnEffect, transform.position, transform.rotation );
		}
	}

	public override void SetEnabled( bool en )
	{
		base.SetEnabled( en );

		// Only a child named exactly "Verticle Bars" is toggled, and only if it exists.
		if( transform.Find( "Verticle Bars" ) != null )
		{
			transform.Find( "Verticle Bars" ).gameObject.SetActive( en );
		}
	}

	[Serializable]
	public class EditorCurveSettings
	{
		public float Gravity = 0.23f;
		public float AirControlFactor = 0.45f;// 0-1
		public int DrawIterations = 150;
	}
}
