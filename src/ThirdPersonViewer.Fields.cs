using System.Collections.Generic;
using UnityEngine;
using Twitch.DataContracts.GameServer;
using ZALDATEC;

public partial class ThirdPersonViewer
{
	public bool CanAbortPwn;
	public bool isDeathCam;
	public bool isPwning;
	public string lastPlayersBeingPwned;
	public RemotePlayer PwnBody;
	public Vector3 pwnCameraEaseFrom;
	public float pwnCameraHorizontalAngle;
	public float pwnCameraLerpSpeed;
	public float pwnCameraTweenLerp; // also: int=4
	public float pwnCameraVerticalAngle;
	public float specialCameraPositionLerpSpeed;
}
