using System.Collections.Generic;
using ZALDATEC;
using UnityEngine;

public partial class SimpleBotMotor
{
	public IEntity bot; // also: AiBot=3
	public CollisionFlags collisionFlags;
	public CharacterController controller; // also: Collider=3
	public Vector3 groundNormal;
	public Vector3 inputMoveDirection; // also: float=4
	public bool isAirborn;
	public bool isCrouchedByCollision;
	public bool isCrouching;
	public bool isJumping;
	public bool isSecondaryMove;
	public bool isSliding;
	public bool isSprinting;
	public float jumpVelocity;
	public Vector3 lastGroundNormal; // also: float=1
	public float lastTimeOnGround;
	public Vector3 lastVelocity;
	public int layerMask;
	public LocalBotPlayer localBotPlayer;
	public float raycastDegreesOfSlope;
	public Vector3 sidewaysCollisionVelocity;
	public Vector3 slideVelocity;
	public float SlipperySlopeDegrees;
	public TwitchColliderData[] spectatorCameraCollision;
	CapsuleInfo standingCapsule;
	public Vector3 velocity; // also: float=3
}
