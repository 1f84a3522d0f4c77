/*
 * Player spawn marker meant for the editor: selecting it draws a team-coloured cube, and at
 * startup it is tagged for AI use or as editor-only and hides its mesh while playing.
 */
using System;
using UnityEngine;
using Twitch;

[AddComponentMenu("Valvafen/Server Objects/Layout/Player Spawn")]
[ExecuteInEditMode()]
public partial class SO_PlayerSpawn : MonoBehaviour
{
	[Serializable]
	public class Materials
	{
	}

	private Color GetOutlineColor( float a )
	{
		// Blue and red teams get their own colours; any other team is drawn grey.
		switch( this.Team )
		{
			case TwitchTeams.BLUE:
				return new Color( 0.0f, 0.4f, 0.9f, a );
			case TwitchTeams.Red:
				return new Color( 0.7f, 0.0f, 0.0f, a );
			default:
				return new Color( 0.7f, 0.7f, 0.7f, a );
		}
	}

    public void OnDrawGizmosSelected()
    {
		Gizmos.matrix = this.transform.localToWorldMatrix;

		Gizmos.color = GetOutlineColor( 0.3f );
		Gizmos.DrawCube( Vector3.zero, new Vector3( 1.0f, 1.0f, 1.0f ) );
        
		Gizmos.color = GetOutlineColor( 1.0f );
		Gizmos.DrawWireCube( Vector3.zero, new Vector3( 1.0f, 1.0f, 1.0f ) );
    }

	void Awake()
	{
		if( UseInAI )
		{
			this.tag = "Untagged";
		}
		else
		{
			// Unity strips objects tagged EditorOnly from player builds.
			this.tag = "EditorOnly";
		}

		// Hide it when it's not in the editor
		if( Application.isPlaying )
		{
			this.GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
