using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

public partial class Spectator
{
	public List<SpectatorStates> availableStates;
	public Camera cam;
	public float CameraMaxVerticalAngle;
	public float CameraMinVerticalAngle;
	public int cameraMountIndex;
	public SpectatorCameraMount[] cameraMounts;
	public CharacterController characterController;
	public FlagImposter[] flags;
	public float FollowDistance;
	public FlagImposter followingFlag;
	public RemotePlayer followingPlayer;
	/// <summary>
	/// Layer masks are bit sets: bit n selects layer n, so layer 8 alone is 1 &lt;&lt; 8 = 256.
	/// </summary>
	public int geoLayerMask;
	public Vector3 lastDirectionVector;
	public float lastDistance;
	public float maximum;
	public float minimum;
	public float movementSpeed;
	public int playerLayerMask;
	public Vector3 positionVelocity;
	public bool printAnimations;
	public Vector3 rotationVelocity;
	public float rotationX;
	public float rotationY;
	public float smoothTime;
	public SpectatorStates SpectatorState;
	public bool useSmoothing;
}
