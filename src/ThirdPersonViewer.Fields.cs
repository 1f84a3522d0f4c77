using System.Collections.Generic;
using UnityEngine;
using Twitch.DataContracts.GameServer;
using ZALDATEC;

public partial class ThirdPersonViewer
{
	public bool CanAbortPwn;
	public Camera MainCamera;
	public Camera GunCamera;
	public float startingFOV;
	public float startingNearClip;
	public float pwnCameraFOVEaseFrom;
	/// <summary>
	/// A point 1000 units below the origin. Anything placed there is out of normal view.
	/// </summary>
	public Vector3 hiddenPosition = new Vector3(0, -1000, 0);
	public Vector3 startingSpinePosition;
	public Quaternion startingSpineRotation;
	public bool isDeathCam;
	public bool isPwning;
	public string lastPlayersBeingPwned;
	public RemotePlayer PwnBody;
	public Vector3 pwnCameraEaseFrom;
	public float pwnCameraHorizontalAngle;
	public float pwnCameraLerpSpeed;
	public float pwnCameraTweenLerp;
	public float pwnCameraVerticalAngle;
	public float specialCameraPositionLerpSpeed;
}
