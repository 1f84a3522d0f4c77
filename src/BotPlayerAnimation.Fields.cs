using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class BotPlayerAnimation
{
	public ZALDATEC.AiBot aiBot;
	public bool alwaysAnimate;
	public System.Collections.Generic.List<AnimationState> anim;
	public System.Collections.Generic.List<RemoteWeaponAnimations.WeaponAnimationState> animStatesToRemove;
	public float baseCrawlSpeed;
	public float baseCrawStrafeSpeed;
	public float baseRunSpeed;
	public float baseSprintSpeed;
	public float baseStrafeSpeed;
	public float baseWalkSpeed;
	public RemoteWeaponAnimations.WeaponAnimationState currentUpperState;
	public AnimationState currRunAnim;
	public PlayerFlags currStateFlags; // also: int=3
	public float currUpperAngle;
	public string currWeaponId;
	public int dynamicLayer;
	public System.Collections.Generic.List<CustomDeathFeedback> feedbackScripts;
	public float GoRagdollAt; // also: int=4
	public Transform grenadeThrowTransform;
	public string idleAnimName;
	public bool isDoingCustomDeath;
	public bool isShuffling;
	public float legRealignmentDuration;
	public float legsAngleAtTorsoBreak;
	public LocalBotPlayer localBotPlayer;
	public Vector3 lookDirection;
	public Transform neckTransform;
	public float PwnDuration;
	public float PwnStartedAt;
	public System.Collections.Generic.List<RagdollBodyPart> RagdollBodyParts;
	public int ragdollLayer;
	public Vector3[] rigidBodyAngularVelocities;
	public Vector3[] rigidBodyPositions;
	public Quaternion[] rigidBodyQuaternions;
	public Vector3[] rigidBodyVelocities;
	public float runWalkThreshold;
	public int ticksOfDisabledCulling;
	public float timeOfLegArrival;
	public float torsoTwistFreedom;
	public Transform upperMixingTransform;
	public Vector3 velocityDirection;
	public RemoteWeaponAnimations weaponAnims;
}
