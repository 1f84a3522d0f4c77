/*
 * Moves a platform from its start position by EndPositionDelta and back, carrying the local player
 * when they stand in its trigger box. FixedUpdate runs a state machine on stateT: at 0 it waits
 * for a trigger, from 0 to 1 it travels out, from 1 to 2 it waits at the destination, from 2 to 3
 * it travels back, and on reaching 3 it resets to 0. A trigger comes from the player entering the
 * box, which also reports to the server, or from Trigger, optionally delayed. Start must run
 * before any movement, since it records the base position and client id.
 */
using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;
using ZALDATEC;

[AddComponentMenu("Valvafen/Server Objects/Layout/Moving Platform")]
public partial class SO_MovingPlatform : ServerObject
{
	//public vars
	public Vector3 EndPositionDelta = new Vector3( 0.0f, 0.0f, 0.0f );

	public Vector3 TriggerBoxCenter = new Vector3( 0.0f, 0.0f, 0.0f );
	public Vector3 TriggerBoxSize = new Vector3( 2.0f, 0.5f, 1.0f );

	public float Speed = 10.0f;
	public float WaitTimeAtDestination = 1.0f;

	void Start()
	{
		basePosition = transform.position;
		clientId = GetClientID();
	}

	#region trigger debug
	public void OnDrawGizmosSelected()
	{
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.color = new Color( 1.0f, 1.0f, 0.0f, 1.0f );
		Gizmos.DrawWireCube( TriggerBoxCenter, TriggerBoxSize );

		Gizmos.color = new Color( 0.3f, 1.0f, 0.0f, 0.5f );
		Gizmos.DrawLine( TriggerBoxCenter, TriggerBoxCenter + EndPositionDelta );

		Gizmos.color = new Color( 0.3f, 1.0f, 0.0f, 0.5f );
		Gizmos.DrawWireCube( TriggerBoxCenter + EndPositionDelta, TriggerBoxSize );
	}
	#endregion

	// Update is called once per frame
	void FixedUpdate()
	{
		// wait to trigger
		if( timeTillTrigger > 0.0f )
		{
			// Counts down a delay set by Trigger; when it runs out the platform starts as if
			// triggered.
			timeTillTrigger -= Time.fixedDeltaTime;
			if( timeTillTrigger <= 0.0f )
			{
				timeTillTrigger = 0.0f;
				isTriggered = true;
			}
		}

		if( !isTriggered )
		{
			PlayAnimation( 0 );

			if( LocalPlayer.Instance != null &&
				!LocalPlayer.Instance.IsDead )
			{
				Vector3 target = transform.InverseTransformPoint( LocalPlayer.Instance.transform.position );
				// The player position is converted into platform-local space, so the box follows
				// the platform's rotation and scale.
				if( new Bounds( TriggerBoxCenter, TriggerBoxSize ).Contains( target ) )
				{
					isTriggered = true;
					var travelToFile = TravelToASound.GetComponent<AudioSource>().clip;
					WorldAudioManager.Instance.PlayAudio(travelToFile, WorldAudioManager.AudioSourceType.World_local, transform);

					if( AiSceneManager.Instance == null &&
						GameSession.Instance != null )
					{
						var session = GameSession.Instance;
						var message = new MovingPlatformTrigger();
						message.Timestamp = session.TimestampForMessagesToServer;
						message.Id = clientId;
						// After reporting the trigger to the server the rest of this step is
						// skipped; in AI scenes or without a session the platform just starts
						// locally.
						session.Client.CallOperation(OpCode.MovingPlatformTrigger, message, true);
						return;
					}
				}
			}
		}
		else if( stateT < 1.0f )
		{
			PlayAnimation( 1 );

			// Progress per step is distance covered over total distance: Speed 10, a 20-unit delta
			// and a 0.02 s step add 0.01, so the trip takes 100 steps, or 2 s.
			stateT += Time.fixedDeltaTime * Speed / EndPositionDelta.magnitude;
			if( stateT > 1.0f )
			{
				stateT = 1.0f;

				if( travelToAAudioItem != null )
				{
					travelToAAudioItem.GetComponent<AudioSource>().Stop();
				}
				if( travelToBAudioItem != null )
				{
					travelToBAudioItem.GetComponent<AudioSource>().Stop();
				}

				var arrivalFile = ArrivalSound.GetComponent<AudioSource>().clip;
				WorldAudioManager.Instance.PlayAudio(arrivalFile, WorldAudioManager.AudioSourceType.World_local, transform);
			}

			var newPosition = basePosition + EndPositionDelta * stateT;
			MovePlatform( newPosition );
		}
		else if( stateT < 2.0f )
		{
			// This callback fires on every fixed step of the wait, not once.
			if( onPlatformArrived != null )
			{
				onPlatformArrived();
			}

			PlayAnimation( 0 );

			// A zero wait skips straight to the return trip and avoids dividing by zero; that path
			// plays no departure sound.
			if( WaitTimeAtDestination == 0.0 )
			{
				stateT = 2.0f;
			}
			else
			{
				stateT += Time.fixedDeltaTime / WaitTimeAtDestination;
				if( stateT > 2.0f )
				{
					stateT = 2.0f;
					var travelToBFile = TravelToBSound.GetComponent<AudioSource>().clip;
					WorldAudioManager.Instance.PlayAudio(travelToBFile, WorldAudioManager.AudioSourceType.World_local, transform);
				}
			}
		}
		else if( stateT < 3.0f )
		{
			PlayAnimation( -1 );

			stateT += Time.fixedDeltaTime * Speed / EndPositionDelta.magnitude;
			if( stateT > 3.0f )
			{
				stateT = 3.0f;

				if( travelToAAudioItem != null )
				{
					travelToAAudioItem.GetComponent<AudioSource>().Stop();
				}
				if( travelToBAudioItem != null )
				{
					travelToBAudioItem.GetComponent<AudioSource>().Stop();
				}

				var arrivedASoundFile = ArrivalSound.GetComponent<AudioSource>().clip;
				WorldAudioManager.Instance.PlayAudio(arrivedASoundFile, WorldAudioManager.AudioSourceType.World_local, transform);
			}

			// Maps stateT from 2 to 3 onto full delta down to none, so stateT 2.5 puts the
			// platform halfway home.
			var newPosition = basePosition + EndPositionDelta * ( 3.0f - stateT );
			MovePlatform( newPosition );
		}
		else
		{
			// Clearing isTriggered returns to waiting; the player must re-enter the box or Trigger
			// must be called again.
			isTriggered = false;
			stateT = 0.0f;

			if( onPlatformResetStart != null )
			{
				onPlatformResetStart();
			}
		}
	}

	private void PlayAnimation( int direction )
	{
		if( LinkedAnimation == null )
		{
			return;
		}

		if( direction == 0 )
		{
			if( IdleAnimationClip == null )
			{
				LinkedAnimation.Stop();
			}
			else
			{
				LinkedAnimation.Play( IdleAnimationClip.name );
			}
		}
		else if( direction == 1 )
		{
			if( TravelUpAnimationClip != null )
			{
				LinkedAnimation.Play( TravelUpAnimationClip.name );
			}
		}
		else if( direction == -1 )
		{
			if( TravelDownAnimationClip != null )
			{
				LinkedAnimation.Play( TravelDownAnimationClip.name );
			}
		}
	}

	public void Trigger( int millisecondsTillTrigger )
	{
		if( millisecondsTillTrigger > 0 )
		{
			// The delay is converted to seconds and counted down in FixedUpdate; zero or negative
			// starts at once with the departure sound.
			timeTillTrigger = millisecondsTillTrigger / 1000.0f;
		}
		else
		{
			isTriggered = true;

			var travelToFile = TravelToASound.GetComponent<AudioSource>().clip;
			WorldAudioManager.Instance.PlayAudio(travelToFile, WorldAudioManager.AudioSourceType.World_local, transform);
		}
	}

	void MovePlatform( Vector3 newPosition )
	{
		// The player is tested against the box before the platform moves, then shifted by the same
		// delta so they ride along; their platform velocity is set to that per-step delta times
		// 1.2.
		Vector3 deltaVector = newPosition - transform.position;
		LocalPlayer player = LocalPlayer.Instance;
		if( player != null )
		{
			// move player
			Vector3 target = transform.InverseTransformPoint( player.transform.position );
			if( new Bounds( TriggerBoxCenter, TriggerBoxSize ).Contains( target ) )
			{
				player.transform.position += deltaVector;
				player.FixedUpdatesSinceLastMovingPlatformUpdate = 0;
				player.MovingPlatformVelocity = deltaVector * 1.2f;
			}
		}

		// move platform
		transform.position = newPosition;
	}

	public float CalculateAnimTime()
	{
		// Total cycle time in seconds: a 20-unit delta at Speed 10 with a 1 s wait gives 2*2+1 =
		// 5.
		float timeToTravelUpDown = EndPositionDelta.magnitude / Speed;
		return timeToTravelUpDown * 2.0f + WaitTimeAtDestination;
	}
}
