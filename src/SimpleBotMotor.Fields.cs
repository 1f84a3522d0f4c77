using System.Collections.Generic;
using ZALDATEC;
using UnityEngine;

public partial class SimpleBotMotor
{
	public AiBot bot;
	public CollisionFlags collisionFlags;
	/// <summary>
	/// Both capsule records are allocated up front, so they are never null after construction.
	/// </summary>
	CapsuleInfo crouchingCapsule = new CapsuleInfo();
	public float degreesOfSlope;
	public CharacterController controller;
	public Vector3 groundNormal;
	public Vector3 inputMoveDirection;
	public bool isAirborn;
	public bool isCrouchedByCollision;
	public bool isCrouching;
	public bool isJumping;
	public bool isSecondaryMove;
	public bool isSliding;
	public bool isSprinting;
	public float jumpVelocity;
	public Vector3 lastGroundNormal;
	public float lastTimeOnGround;
	public Vector3 lastVelocity;
	public int layerMask;
	public LocalBotPlayer localBotPlayer;
	public float raycastDegreesOfSlope;
	public Vector3 sidewaysCollisionVelocity;
	public Vector3 slideVelocity;
	public float SlipperySlopeDegrees;
	public TwitchColliderData[] spectatorCameraCollision;
	/// <summary>
	/// Starts at 1, which leaves a multiplied value unchanged.
	/// </summary>
	public float SpeedMultiplier = 1f;
	CapsuleInfo standingCapsule = new CapsuleInfo();
	public Vector3 velocity;

	partial class CapsuleInfo
	{
		public Vector3 Center;
		public float Height;
	}
}
