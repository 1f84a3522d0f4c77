/*
 * Jump pad that, in offline, editor and AI sessions, sets the local player's velocity to
 * LaunchVector when they come within 2 units, with a one-second cooldown, and plays the pad sound.
 * When selected in the editor it draws its predicted arc, and SetEnabled toggles its non-mesh
 * children.
 */
using System;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Jump Pad")]
public partial class SO_JumpPad : ServerObject
{
	//PUBLIC VARS
	public Vector3 LaunchVector = new Vector3(0, 10, 0);
	public EditorCurveSettings editorCurveSettings = new EditorCurveSettings();

	public float LastTriggerTime
	{
		get
		{
			return lastTriggerTime;
		}
		set
		{
			lastTriggerTime = value;
		}
	}

	// trajectory debug
	public void OnDrawGizmosSelected()
	{
		// With near-zero gravity the simulated arc would never fall back below the start height,
		// so nothing is drawn.
		if( editorCurveSettings.Gravity < 0.01f )
		{
			return;
		}

		Gizmos.matrix = Matrix4x4.TRS( transform.position, transform.rotation, Vector3.one );
		Gizmos.color = new Color( 0.3f, 1f, 0f, 1.0f );
		// The arc is stepped at the fixed timestep in the pad's local space; e.g. Gravity 0.23
		// gives 23 units/s² downward and AirControlFactor 0.45 keeps 55% of the horizontal speed.
		float gravityPerSecond = editorCurveSettings.Gravity * 100;
		Vector3 offsetVector = LaunchVector;
		offsetVector.z *= 1 - editorCurveSettings.AirControlFactor;
		offsetVector.x *= 1 - editorCurveSettings.AirControlFactor;
		Vector3 start = Vector3.zero;
		Vector3 end = Vector3.zero;
		while( end.y >= -0.01f )
		{
			offsetVector.y -= gravityPerSecond * Time.fixedDeltaTime;
			end = start + offsetVector * Time.fixedDeltaTime;
			Gizmos.DrawLine( start, end );

			start = end;
		}
	}

	void Start()
	{
	}

	// Update is called once per frame
	public void Update()
	{
		if( GameSession.Instance != null &&
			( GameSession.Instance is OfflineGameSession ||
			GameSession.Instance is EditorGameSession ||
			GameSession.Instance is AiGameSession ||
			GameSession.Instance is TdAiGameSession ) )
		{
			if( LocalPlayer.Instance != null )
			{
				const float triggerDist = 2;
				float magnitudeSqrd = Vector3Utilities.LengthSquared( LocalPlayer.Instance.transform.position - transform.position );
				if( magnitudeSqrd < triggerDist * triggerDist )
				{
					// Within one second of the last launch the player is ignored, so standing on
					// the pad doesn't relaunch them every frame.
					if( lastTriggerTime + 1 > Time.time )
					{
						return;
					}
					lastTriggerTime = Time.time;
					LocalPlayer.Instance.characterMotor.SetVelocity( LaunchVector );
					Trigger();
					return;
				}
			}
		}
	}

	public void Trigger()
	{
		var jumpPadSoundFile = JumpPadTriggerSound.GetComponent<AudioSource>().clip;
		WorldAudioManager.Instance.PlayAudio(jumpPadSoundFile, WorldAudioManager.AudioSourceType.World_local, transform);
	}

	public override void SetEnabled(bool en)
	{
		base.SetEnabled( en );

		for( int i = 0; i < transform.childCount; i++ )
		{
			// Children whose names contain "Mesh" stay visible whatever the enabled state.
			if( !transform.GetChild( i ).name.Contains( "Mesh" ) )
			{
				transform.GetChild( i ).gameObject.SetActive( en );
			}
		}
	}

	[Serializable]
	public class EditorCurveSettings
	{
		//PUBLIC
		public float Gravity = 0.23f;
		public float AirControlFactor = 0.45f;// 0-1
	}
}
