using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class AdvancedMovementSounds
{
	public bool isAirborne;
	public bool isLocal;
	public bool isRunning;
	public bool isWalking;
	AdvancedMovementSoundData landSoundData;
	public Vector3 lastPos;
	public float lastStepTime;
	public bool queueLand;
	public int randomSound;
	AdvancedMovementSoundData runSoundData;
	AdvancedMovementSoundData walkSoundData;
	public float MinRuntime;
	public float MinWalkTime;
}
