using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class BotPlayerAnimation
{
	public ZALDATEC.AiBot aiBot;
	public bool alwaysAnimate;
	public Animation anim;
	public System.Collections.Generic.List<RemoteWeaponAnimations.WeaponAnimationState> animStatesToRemove = new List<RemoteWeaponAnimations.WeaponAnimationState>();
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
	public string idleAnimName = "Lower Stand";
	public bool isDoingCustomDeath;
	public bool isShuffling;
	public float legRealignmentDuration;
	public float legsAngleAtTorsoBreak;
	public LocalBotPlayer localBotPlayer;
	public Vector3 lookDirection;
	public Transform neckTransform;
	public float PwnDuration;
	public float PwnStartedAt;
	public System.Collections.Generic.List<RagdollBodyPart> RagdollBodyParts = new List<RagdollBodyPart>();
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
	public AnimationCurve actualLookAnimStraight;
	public AnimationCurve legRealignmentSpeed;
	private Dictionary<string, float> canFireAgainAtDictionary = new Dictionary<string, float>();
	private List<string> StartingAnimations = new List<string>();
	private CustomDeath[] storedCustomDeaths;
	public AnimationState currentDeathAnimationState;
	public AnimationState currentPwnAnimationState;
	private float destLowerAngle;
	private Transform leftArmTransform;
	private Transform leftTwistTransform;
	private Transform rightArmTransform;
	private Transform rightTwistTransform;
}
