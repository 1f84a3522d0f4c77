/*
 * Drives the legacy Animation component of a networked player's character from state flags.
 * AnimatePlayerAction picks an upper-body weapon clip and a lower-body locomotion clip, Update
 * steers the look-pitch and run-additive clips each frame, and LateUpdate twists the torso toward
 * the look heading and turns the legs after it. Death and pwn sequences take over the full body,
 * and FixedUpdate samples bone motion while a death clip plays so that EnableRagdoll can hand
 * those velocities to the physics ragdoll at GoRagdollAt. Weapon clip sets are added on
 * EquipWeapon and removed on UnequipWeapon, with animStatesToRemove tracking what was added. Awake
 * must run first, since it renames the stock states that the rest of the class looks up by name.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class RemotePlayerAnimation : MonoBehaviour {

	private RemotePlayer remotePlayer;
	/// <summary>
	/// Clip sets of the equipped weapon; EquipWeapon falls back to the RemoteWeaponAnimations on
	/// this object when given null, so it is set once Awake has run.
	/// </summary>
	private RemoteWeaponAnimations weaponAnims;
	public AnimationClip[] StandardAnimationClipsToAdd;

	//animation control
	private bool isShuffling;
	/// <summary>
	/// Death clip state chosen by PlayDeathAnimation or CheckCustomDeath; while it is non-null and
	/// GoRagdollAt is positive, FixedUpdate samples bone motion. EnableRagdoll and Reset clear it.
	/// </summary>
	public AnimationState currentDeathAnimationState;

	/// <summary>
	/// Last movement and look vectors passed to AnimatePlayerAction; the one-argument overload and
	/// EquipWeapon replay them, and Update and LateUpdate read lookDirection for pitch and torso
	/// heading.
	/// </summary>
	private Vector3 velocityDirection;
	private Vector3 lookDirection;
	public bool AlwaysAnimate { set { alwaysAnimate = true; UpdateAnimationCulling(); } }
	public bool IsRagdoll { get; private set; }
	public bool IsPwning { get; private set; }
	/// <summary>
	/// Time at which the legs finish turning toward destLowerAngle; LateUpdate maps the remaining
	/// time onto the legRealignmentSpeed curve.
	/// </summary>
	public float timeOfLegArrival;
	/// <summary>
	/// Heading in degrees the legs are turning toward, copied from currUpperAngle when walking
	/// starts or the torso twist limit is exceeded.
	/// </summary>
	private float destLowerAngle;
	private int ragdollLayer;
	private int dynamicLayer;
	/// <summary>
	/// One entry per Rigidbody found in Awake, used to switch layers and colliders of the whole
	/// skeleton together.
	/// </summary>
	public List<RagdollBodyPart> RagdollBodyParts = new List<RagdollBodyPart>();
	/// <summary>
	/// Last locomotion state played, so a newly chosen direction can start at the same clip time.
	/// </summary>
	private AnimationState currRunAnim;
	public AnimationState currentPwnAnimationState;

	//vars
	private float currUpperAngle;
	/// <summary>
	/// Body heading when the current leg turn started; the leg turn is measured as an offset from
	/// it.
	/// </summary>
	private float legsAngleAtTorsoBreak;

	private Transform pelvisTransform;
	/// <summary>
	/// Per-rigidbody samples from the previous physics step and the velocities derived from them,
	/// indexed in GetComponentsInChildren order, which FixedUpdate and EnableRagdoll both rely on
	/// matching.
	/// </summary>
	private Vector3[] rigidBodyPositions;
	private Quaternion[] rigidBodyQuaternions;
	private Vector3[] rigidBodyVelocities;
	private Vector3[] rigidBodyAngularVelocities;

	/// <summary>
	/// Stays null unless a custom death entry has a feedback prefab.
	/// </summary>
	private List<CustomDeathFeedback> feedbackScripts;

	//animation names
	private string idleAnimName = "Lower Stand";

	//arms and neck
	private Transform neckTransform;
	private Transform leftArmTransform;
	private Transform leftTwistTransform;
	private Transform rightArmTransform;
	private Transform rightTwistTransform;

	/// <summary>
	/// Weapon states whose clips were added by AddClipsFromWeaponState; it stops a state being set
	/// up twice and lets OnDestroy remove whatever is left.
	/// </summary>
	private List<RemoteWeaponAnimations.WeaponAnimationState> animStatesToRemove = new List<RemoteWeaponAnimations.WeaponAnimationState>();
	/// <summary>
	/// When true in the editor, Update packs keyboard input into flags and calls
	/// AnimatePlayerAction every frame.
	/// </summary>
	private bool enableKeyControls = false;

	/// <summary>
	/// Entries from the CustomDeathInfoStorage resource, or null when it is missing;
	/// CheckCustomDeath matches killing weapon ids against them.
	/// </summary>
	private CustomDeath[] storedCustomDeaths;
	/// <summary>
	/// Set while a custom death clip plays, so Update keeps pinning the twist bones before the
	/// ragdoll takes over.
	/// </summary>
	private bool isDoingCustomDeath;

	//our own stuff
	private Twitch.DataContracts.GameServer.PlayerFlags currStateFlags;

	/// <summary>
	/// Resolves layers, tags every rigidbody with a RagdollBodyPart, renames and configures the
	/// stock states, adds custom death clips, then equips the default weapon clips and starts out
	/// of ragdoll.
	/// </summary>
	void Awake() {
		ragdollLayer = LayerMask.NameToLayer("Ragdoll");
		dynamicLayer = LayerMask.NameToLayer("dynamic objects");
		currUpperAngle = Vector3.Angle(Vector3.forward, lookDirection);
		destLowerAngle = currUpperAngle;
		remotePlayer = GetComponent<RemotePlayer>();

		// store ragdoll rigidbodies
		Rigidbody[] rigidBodies = remotePlayer.GetComponentsInChildren<Rigidbody>(true);
		// Inactive children are included, so every bone rigidbody gets a part.
		for (int i = 0; i < rigidBodies.Length; i++) {
			RagdollBodyPart bodyPart = rigidBodies[i].gameObject.AddComponent<RagdollBodyPart>();
			RagdollBodyParts.Add(bodyPart);
		}

		// Names are recorded before the renames below, so RemoveClipsFromWeaponState never removes
		// a clip that came with the model under one of these names.
		foreach (AnimationState startingState in anim) {
			StartingAnimations.Add(startingState.name);
		}

		//once an anim takes control, it has control over that variable.  anim.RunAnimation can be used to make another animation pick up where it left off
		AnimationState animState = anim["Jump_Start"];
		animState.name = "Lower Jump Start";
		// Layer 4 holds the full- and lower-body states; the weapon clips added later use layers 1
		// and 2.
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Default;

		animState = anim["Jump"];
		animState.name = "Lower Jump";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Jump_Land"];
		animState.name = "Lower Jump Land";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["L_Idle"];
		animState.name = "Lower Stand";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Crouch"];
		animState.name = "Lower Crouch";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Walk"];
		animState.name = "Lower Walk Forward";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Run"];
		animState.name = "Lower Run Forward";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Run_Back"];
		animState.name = "Lower Run Backward";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Run_Left"];
		animState.name = "Lower Strafe Left";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Run_Right"];
		animState.name = "Lower Strafe Right";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Crouch_Run"];
		animState.name = "Lower Crawl Forward";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Crouch_Back"];
		animState.name = "Lower Crawl Backward";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Crouch_Left"];
		animState.name = "Lower Crawl Left";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Crouch_Right"];
		animState.name = "Lower Crawl Right";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Sprint"];
		animState.name = "Lower Sprint";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Shuffle_Left"];
		animState.name = "Lower Standing Shuffle Left";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["L_Shuffle_Right"];
		animState.name = "Lower Standing Shuffle Right";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["Death_BS_Front"];
		animState.name = "Full Die Body Front";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Death_HS_Front"];
		animState.name = "Full Die Head Front";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Death_BS_Back"];
		animState.name = "Full Die Body Back";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Death_HS_Back"];
		animState.name = "Full Die Head Back";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Death_BS_Left"];
		animState.name = "Full Die Body Left";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Death_HS_Left"];
		animState.name = "Full Die Head Left";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Death_BS_Right"];
		animState.name = "Full Die Body Right";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["Death_HS_Right"];
		animState.name = "Full Die Head Right";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.ClampForever;

		animState = anim["U_Grenade"];
		animState.name = "Throw Grenade";
		animState.layer = 5;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Once;
		// Mixing on grenadeThrowTransform, recursively, limits the throw to that bone and its
		// descendants, leaving other bones to the lower layers.
		animState.AddMixingTransform(grenadeThrowTransform, true);

		animState = anim["UI_Idle"];
		animState.name = "UI Idle";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Loop;

		animState = anim["UI_LoadWarmUp"];
		animState.name = "UI Load Warm Up";
		animState.layer = 4;
		animState.blendMode = AnimationBlendMode.Blend;
		animState.wrapMode = WrapMode.Default;

		// Parent for the custom death feedback objects instantiated below.
		pelvisTransform = transform.Find("C_RobotBase/Bip01/Bip01 Pelvis");

		// this is a reference to passed in clips that were made for this character
		CustomDeathInfoStorage storage = Resources.Load("CustomDeathInfoStorage") as CustomDeathInfoStorage;
		if (storage != null) {
			storedCustomDeaths = storage.customDeaths;
		}
		else {
			storedCustomDeaths = null;
		}

		if (storedCustomDeaths != null) {
			for (int i = 0; i < storedCustomDeaths.Length; ++i) {
				// When a clip already has this name, the loop finds the first free name by
				// appending 0, 1, 2 and so on; with Foo and Foo0 taken, the entry becomes Foo1.
				// tempClip is not reassigned, so the loop leaves only through the break.
				AnimationClip tempClip = anim.GetClip(storedCustomDeaths[i].clipName);
				int index = 0;
				while (tempClip != null) {
					if (anim.GetClip(storedCustomDeaths[i].clipName + index) != null) {
						index++;
					}
					else {
						storedCustomDeaths[i].clipName += index;
						break;
					}
				}
				// customClipControl adds only the range from startFrame to endFrame, with
				// loopFrame passed on; otherwise the whole clip is added.
				if (storedCustomDeaths[i].customClipControl) {
					anim.AddClip(storedCustomDeaths[i].clip, storedCustomDeaths[i].clipName, storedCustomDeaths[i].startFrame,
						storedCustomDeaths[i].endFrame, storedCustomDeaths[i].loopFrame);
				}
				else {
					anim.AddClip(storedCustomDeaths[i].clip, storedCustomDeaths[i].clipName);
				}

				animState = anim[storedCustomDeaths[i].clipName];
				animState.layer = storedCustomDeaths[i].layer;
				animState.blendMode = storedCustomDeaths[i].blendMode;
				animState.wrapMode = storedCustomDeaths[i].wrapMode;
				animState.speed = storedCustomDeaths[i].customSpeed;

				if (storedCustomDeaths[i].feedbackPrefab != null) {
					if (feedbackScripts == null) {
						feedbackScripts = new List<CustomDeathFeedback>();
					}
					// One feedback object per entry, parented to the pelvis in local space and
					// tagged with the final clip name so PlayCustomDeathFeedback can find it.
					GameObject obj = Instantiate(storedCustomDeaths[i].feedbackPrefab, pelvisTransform, false);
					var script = obj.GetComponent<CustomDeathFeedback>();
					script.ClipName = storedCustomDeaths[i].clipName;
					feedbackScripts.Add(script);
				}
			}
		}


		currStateFlags = Twitch.DataContracts.GameServer.PlayerFlags.Idle;

		// Registers the default weapon clips and plays the pose for the flags set just above.
		EquipWeapon(null);
		// Makes every rigidbody kinematic and re-enables the Animation component, so the character
		// starts animated rather than physical.
		EnableRagdoll(false);

		// These lookups must succeed before Update runs, because Update copies the forearm
		// transforms onto the twist bones while ragdolled.
		neckTransform = transform.Find("C_RobotBase/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck");
		leftArmTransform = neckTransform.Find("Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm");
		leftTwistTransform = neckTransform.Find("Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L ForeTwist");
		rightArmTransform = neckTransform.Find("Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm");
		rightTwistTransform = neckTransform.Find("Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R ForeTwist");
	}

	/// <summary>
	/// Weapon state last passed to PlayUpperAnim; Update adjusts its look and additive clips.
	/// </summary>
	private RemoteWeaponAnimations.WeaponAnimationState currentUpperState;

	void Update() {
		// While the mesh is off screen, look pitch and run weight stop updating until it is seen
		// again.
		if (!remotePlayer.CharacterMesh.isVisible) {
			// don't even do any work
			return;
		}

		if (currentUpperState.upperLookClip != null) {
			AnimationState upperLookState = anim[currentUpperState.upperLookClip.name];
			// The look clip's speed is 0.001, so its normalizedTime acts as a pitch dial, with 0
			// meaning 180 degrees and 1 meaning 0. Pitch moves a fifth of the way to the target
			// each frame: from normalizedTime 0.5 (pitch 90) toward 120 it becomes 96, stored as 1
			// - 96/180 = 0.467.
			float prevUpperPitch = 180 - upperLookState.normalizedTime * 180;
			// The curve maps the angle between up and the look direction to a pitch target.
			float currUpperPitch = actualLookAnimStraight.Evaluate(Vector3.Angle(Vector3.up, lookDirection));
			if (anim.IsPlaying("Lower Run Forward")) {
				// Lowers the target by up to 15 degrees as the forward run gains weight, capped at
				// 180.
				currUpperPitch = Mathf.Min(180, currUpperPitch - 15 * anim["Lower Run Forward"].weight); //dumb hack but makes rifles/smgs look better
			}
			float deltaUpperPitch = currUpperPitch - prevUpperPitch;
			upperLookState.normalizedTime = 1.0f - (prevUpperPitch + deltaUpperPitch * 0.2f) / 180.0f;
		}

		if (currentUpperState.upperAdditiveClip != null) {
			AnimationState upperState = anim[currentUpperState.upperAdditiveClip.name];
			// The run additive is weighted by how level the look is: 1 when looking horizontally
			// (90 degrees from up), 0 when looking straight up or down, 0.5 at 45 degrees.
			if (upperState != null && currentUpperState == weaponAnims.runState) {
				float runWeight = 1 - Mathf.Abs(Vector3.Angle(Vector3.up, lookDirection) - 90) / 90.0f;
				upperState.weight = runWeight;
			}
		}

		if (IsRagdoll || isDoingCustomDeath) {
			// While physics or a custom death moves the arms, the twist bones are pinned to the
			// forearms so they follow them.
			leftTwistTransform.position = leftArmTransform.position;
			leftTwistTransform.rotation = leftArmTransform.rotation;
			rightTwistTransform.position = rightArmTransform.position;
			rightTwistTransform.rotation = rightArmTransform.rotation;
		}

	
		// Editor-only test path: keys are packed into the same flags the network supplies and fed
		// to AnimatePlayerAction.
		if (Application.isEditor && enableKeyControls) {
			Twitch.DataContracts.GameServer.PlayerFlags flags = 0;
			bool rotateLeft = false;
			bool rotateRight = false;

			if (Input.GetKey(KeyCode.J)) {
				flags |= Twitch.DataContracts.GameServer.PlayerFlags.INPUT_JUMP;
			}
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.RightArrow)) {
				flags |= Twitch.DataContracts.GameServer.PlayerFlags.INPUT_WALK;
			}
			if (Input.GetKey(KeyCode.S)) {
				flags |= Twitch.DataContracts.GameServer.PlayerFlags.INPUT_SPRINT;
			}
			if (Input.GetKey(KeyCode.R)) {
				flags |= Twitch.DataContracts.GameServer.PlayerFlags.INPUT_RELOAD;
			}
			if (Input.GetKey(KeyCode.F)) {
				flags |= Twitch.DataContracts.GameServer.PlayerFlags.INPUT_ATTACK;
			}
			if (Input.GetKey(KeyCode.A)) {
				flags |= Twitch.DataContracts.GameServer.PlayerFlags.INPUT_AIM;
			}
			if (Input.GetKey(KeyCode.C)) {
				flags |= Twitch.DataContracts.GameServer.PlayerFlags.INPUT_CROUCH;
			}
			if (Input.GetKey(KeyCode.Z)) {
				rotateLeft = true;
			}
			if (Input.GetKey(KeyCode.X)) {
				rotateRight = true;
			}

			float moveAngle = 0;
			if ((flags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_WALK) > 0) {
				// Arrow headings are averaged, and Down adds 360 when paired with Right so that
				// pair averages across the wrap: Down+Right gives (360+270)/2-180 = 135, while
				// Down alone gives -180, Left -90, Up 0 and Right 90. The walk flag needs an
				// arrow, so numDirections is at least 1.
				int numDirections = 0;

				if (Input.GetKey(KeyCode.DownArrow)) {
					if (Input.GetKey(KeyCode.RightArrow)) {
						moveAngle += 360;
					}
					numDirections++;
				}
				if (Input.GetKey(KeyCode.LeftArrow)) {
					moveAngle += 90;
					numDirections++;
				}
				if (Input.GetKey(KeyCode.UpArrow)) {
					moveAngle += 180;
					numDirections++;
				}
				if (Input.GetKey(KeyCode.RightArrow)) {
					moveAngle += 270;
					numDirections++;
				}

				moveAngle = (moveAngle / numDirections) - 180;
			}
			// Converted to radians for RotateVector; without walk input the angle stays 0, giving
			// a forward vector of baseRunSpeed length.
			moveAngle = moveAngle * Mathf.PI / 180;

			Vector3 moveDirection = RotateVector(Vector3.forward.normalized * baseRunSpeed, moveAngle);

			Vector3 theLookDirection = lookDirection;
			if (rotateLeft) {
				// Z and X turn the look heading by 0.02 radians per frame.
				theLookDirection = RotateVector(theLookDirection, -0.02f);
			}
			else if (rotateRight) {
				theLookDirection = RotateVector(theLookDirection, 0.02f);
			}

			AnimatePlayerAction(flags, theLookDirection, moveDirection);
		}
	}

	private void Start() {
		UpdateAnimationCulling();
	}

	public void FixedUpdate() {
		// Acts only between a death clip starting and the switch to ragdoll; EnableRagdoll sets
		// GoRagdollAt to -1 when leaving ragdoll.
		if (currentDeathAnimationState == null || GoRagdollAt <= 0.0f) { return; }

		// At GoRagdollAt the death clip hands over to physics through remotePlayer; before that,
		// once the clip has started, bone motion is sampled.
		if (GoRagdollAt < Time.time && !IsRagdoll) {
			// animation is done, go full rag                
			isDoingCustomDeath = false;
			remotePlayer.EnableRagdoll(true);
		}
		else if (currentDeathAnimationState.normalizedTime > 0.0f) {
			// set transform velocities to the current velocity of their root rigidBody
			Rigidbody[] rigidBodies = remotePlayer.GetComponentsInChildren<Rigidbody>(true);
			// Arrays are rebuilt when missing or when the rigidbody count has changed, seeded with
			// current poses so the first step yields zero velocity.
			if (rigidBodyPositions == null || rigidBodyPositions.Length != rigidBodies.Length) {
				rigidBodyPositions = new Vector3[rigidBodies.Length];
				rigidBodyQuaternions = new Quaternion[rigidBodies.Length];
				rigidBodyVelocities = new Vector3[rigidBodies.Length];
				rigidBodyAngularVelocities = new Vector3[rigidBodies.Length];
				for (int i = 0; i < rigidBodies.Length; ++i) {
					rigidBodyPositions[i] = rigidBodies[i].position;
					rigidBodyQuaternions[i] = rigidBodies[i].rotation;
				}
			}
			int count = 0;
			foreach (Rigidbody rigidBod in rigidBodies) {
				// The rotation change since the last physics step, turned into an angular velocity
				// below. Angle is in degrees and is converted to radians for the ragdoll.
				Quaternion dr = rigidBod.rotation * Quaternion.Inverse(rigidBodyQuaternions[count]);
				float angle;
				Vector3 axis;
				dr.ToAngleAxis(out angle, out axis);
				// Inside FixedUpdate, Time.deltaTime is the fixed step, so these are per-second
				// values: a 3 degree turn over a 0.02 s step gives about 2.6 rad/s.
				rigidBodyAngularVelocities[count] = axis * angle * Mathf.Deg2Rad / Time.deltaTime;
				rigidBodyVelocities[count] = (rigidBod.position - rigidBodyPositions[count]) / Time.deltaTime;
				rigidBodyPositions[count] = rigidBod.position;
				rigidBodyQuaternions[count] = rigidBod.rotation;
				count++;

				// The bodies themselves are held still; only the sampled values carry over, and
				// EnableRagdoll(true) applies them.
				rigidBod.angularVelocity = Vector3.zero;
				rigidBod.velocity = Vector3.zero;
			}
		}	
	}

	/// <summary>
	/// Chooses the idle state the legs fall back to, with the wait animation taking priority over
	/// the UI idle, then replays with only IN_UI set so the upper body uses idleState. The chosen
	/// idleAnimName stays in effect for later calls.
	/// </summary>
	public void AnimateUIAction(bool useUIIdle, bool playWaitAnim) {
		if (playWaitAnim) {
			idleAnimName = "UI Load Warm Up";
		}
		else if (useUIIdle) {
			idleAnimName = "UI Idle";
		}
		else {
			idleAnimName = "Lower Stand";
		}

		AnimatePlayerAction(Twitch.DataContracts.GameServer.PlayerFlags.IN_UI);
	}

	public void AnimatePlayerAction(Twitch.DataContracts.GameServer.PlayerFlags stateFlags) {
		// Reuses the last look and velocity vectors.
		AnimatePlayerAction(stateFlags, lookDirection, velocityDirection);
	}

	/// <summary>
	/// Applies one set of flags: upper-body weapon clip first, then grenade throw, then lower-body
	/// locomotion. Flags and vectors are stored even when a pwn stops the rest, so EquipWeapon and
	/// later calls replay the latest state.
	/// </summary>
	public void AnimatePlayerAction(Twitch.DataContracts.GameServer.PlayerFlags stateFlags, Vector3 lookDirection, Vector3 velocityDirection) {
		Twitch.DataContracts.GameServer.PlayerFlags prevStateFlags = currStateFlags;
		currStateFlags = stateFlags;
		this.lookDirection = lookDirection;
		this.velocityDirection = velocityDirection;
		float speed = velocityDirection.magnitude;

		//unpack flag bits into bools
		bool isPwning = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.IS_PWNING) > 0);
		bool isJumping = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_JUMP) > 0);
		bool isWalking = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_WALK) > 0);
		bool wasWalking = ((prevStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_WALK) > 0);
		bool isSprinting = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_SPRINT) > 0);
		bool isReloading = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_RELOAD) > 0);
		bool isAttacking = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_ATTACK) > 0);
		bool isAimingDownSights = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_AIM) > 0);
		bool isCrouching = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_CROUCH) > 0);
		bool isIdle = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.IN_UI) > 0);
		bool isThrowingGrenade = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.INPUT_THROW_GRENADE) > 0);

		//some state caching
		bool isRunning = isWalking && !isJumping && !isSprinting;
		bool isLanding = isJumping && velocityDirection.y < 0;

		//vars
		float moveSpeed = 0.0f;   //park this out here so it can be used later if we're strafing

		if (isPwning || IsPwning) {
			return;
		}

		// Walking makes the legs follow the torso heading; on the first walking frame a leg turn
		// starts from the current body heading.
		if (isWalking) {
			destLowerAngle = currUpperAngle;
			if (!wasWalking) {
				timeOfLegArrival = Time.time + legRealignmentDuration;
				legsAngleAtTorsoBreak = HorizAngleBetween(Vector3.forward, transform.forward);
			}
		}

		// Only one upper state plays, and this order sets priority: reload, attack, jump, sprint,
		// aim, crouch, run, UI idle, then stand. Moving states scale clip speed by speed over the
		// matching base speed, so at baseRunSpeed the run clip plays at 1.
		if (isReloading) {
			PlayUpperAnim(weaponAnims.reloadState, 1.0f);
		}
		else if (isAttacking) {
			PlayUpperAnim(weaponAnims.fireState, 1.0f);
		}
		else if (isJumping) {
			PlayUpperAnim(weaponAnims.jumpState, 1.0f);
		}
		else if (isSprinting) {
			PlayUpperAnim(weaponAnims.sprintState, speed / baseSprintSpeed);
		}
		else if (isAimingDownSights) {
			PlayUpperAnim(weaponAnims.aimState, speed / baseWalkSpeed);
		}
		else if (isCrouching) {
			PlayUpperAnim(weaponAnims.crouchState, speed / baseCrawlSpeed);
		}
		else if (isRunning) {
			PlayUpperAnim(weaponAnims.runState, speed / baseRunSpeed);
		}
		else if (isIdle) {
			PlayUpperAnim(weaponAnims.idleState, 1.0f);
		}
		else {
			PlayUpperAnim(weaponAnims.standState, 1.0f);
		}

		if (isThrowingGrenade) {
			anim.CrossFade("Throw Grenade", 0.3f);
		}

		// Legs are chosen after the upper body because PlayUpperAnim fades with PlayMode.StopAll,
		// which would otherwise fade out the leg state just picked.
		if (isJumping) {
			// A rising or level jump plays the start clip; once vertical velocity is negative, the
			// land clip fades in.
			if (!isLanding) {
				anim.CrossFade("Lower Jump Start", 0.1f);
			}
			else if (isLanding) {
				anim.CrossFade("Lower Jump Land", 0.25f);
			}
		}
		else if (isSprinting && speed > 0.05f) {
			anim["Lower Sprint"].speed = speed / baseSprintSpeed;
			anim.CrossFade("Lower Sprint", 0.15f);
		}
		else if (isRunning && speed > 0.05f) {
			// dotDelta is the signed heading of movement relative to the look direction in
			// degrees: within 45 either way is forward, 135 or more is backward, and in between
			// positive is right and negative left. For example, 90 picks the right strafe and -170
			// the backward clip.
			float dotDelta = 0.0f;
			if (velocityDirection.magnitude > 0) {
				dotDelta = HorizAngleBetween(lookDirection, velocityDirection);
			}

			AnimationState animState;
			if (isCrouching) {
				if (Mathf.Abs(dotDelta) <= 45.0f) {
					animState = anim["Lower Crawl Forward"];
					moveSpeed = baseCrawlSpeed;
				}
				else if (Mathf.Abs(dotDelta) >= 135.0f) {
					animState = anim["Lower Crawl Backward"];
					moveSpeed = baseCrawlSpeed;
				}
				else if (dotDelta > 0) {
					animState = anim["Lower Crawl Right"];
					moveSpeed = baseCrawStrafeSpeed;
				}
				else {
					animState = anim["Lower Crawl Left"];
					moveSpeed = baseCrawStrafeSpeed;
				}
			}
			else {
				if (Mathf.Abs(dotDelta) <= 45.0f) {
					// Forward motion picks walk or run by runWalkThreshold, and the matching base
					// speed sets the playback rate.
					string runWalkAnimName = speed > runWalkThreshold ? "Lower Run Forward" : "Lower Walk Forward";
					moveSpeed = speed > runWalkThreshold ? baseRunSpeed : baseWalkSpeed;
					animState = anim[runWalkAnimName];
				}
				else if (Mathf.Abs(dotDelta) >= 135.0f) {
					animState = anim["Lower Run Backward"];
					moveSpeed = baseRunSpeed;
				}
				else if (dotDelta > 0) {
					animState = anim["Lower Strafe Right"];
					moveSpeed = baseStrafeSpeed;
				}
				else {
					animState = anim["Lower Strafe Left"];
					moveSpeed = baseStrafeSpeed;
				}
			}
		

			anim.CrossFade(animState.name, 0.2f);
			// Playback rate matches ground speed: moving at 2 with a base speed of 4 plays the
			// clip at 0.5.
			animState.speed = speed / moveSpeed;

			// A new direction starts at the previous clip's time, keeping the step phase across
			// direction changes.
			if (currRunAnim != null && animState != currRunAnim) {
				animState.time = currRunAnim.time;
			}
			currRunAnim = animState;
		}
		else {
			// isShuffling was set by the last LateUpdate while the legs turn in place; the right
			// shuffle clip is used for either direction.
			if (isShuffling && !isCrouching) {
				anim.CrossFade("Lower Standing Shuffle Right", 0.2f);
			}
			else {
				anim.CrossFade(isCrouching ? "Lower Crouch" : idleAnimName, 0.25f);
			}
		}
	}
	/// <summary>
	/// Runs after the Animation component has posed the bones, so the torso rotation applied here
	/// adds to the sampled pose.
	/// </summary>
	private void LateUpdate() {
		// The countdown runs before the visibility test, so it keeps counting while off screen.
		if (ticksOfDisabledCulling > 0) {
			ticksOfDisabledCulling--;
		}

		if (!remotePlayer.CharacterMesh.isVisible) {
			// don't even do any work
			return;
		}

		// No twisting in UI, during a pwn, or while remotePlayer reports a third-person ragdoll.
		bool moveTorso = ((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.IN_UI) == 0) &&
			((currStateFlags & Twitch.DataContracts.GameServer.PlayerFlags.IS_PWNING) == 0) && !IsPwning && !remotePlayer.ThirdPersonRagdoll;

		//torso twist
		isShuffling = false;
		// isShuffling was cleared just above and is set again only while a leg turn is in
		// progress.
		if (moveTorso) {
			float lookAngle = HorizAngleBetween(Vector3.forward, lookDirection);
			// Torso heading closes a fifth of the remaining gap per frame, capped at 20 degrees: a
			// look 30 degrees away turns it 6, one 100 away turns it 20.
			float deltaAngle = ClampAngle(lookAngle - currUpperAngle);
			currUpperAngle += Mathf.Clamp(deltaAngle * 0.2f, -20.0f, 20.0f);
			currUpperAngle = ClampAngle(currUpperAngle);
			float bodyAngle = HorizAngleBetween(Vector3.forward, transform.forward);
			float upToDownAngle = ClampAngle(currUpperAngle - bodyAngle);

			// When the twist passes torsoTwistFreedom, the body turns so the twist sits 0.5
			// degrees inside the limit; with a freedom of 60 and a twist of 75 it turns 15.5,
			// leaving 59.5. A new leg turn toward the torso heading then starts from the new body
			// heading.
			if (Mathf.Abs(upToDownAngle) > torsoTwistFreedom) {
				timeOfLegArrival = Time.time + legRealignmentDuration;
				destLowerAngle = currUpperAngle;
				if (upToDownAngle > 0) {
					transform.Rotate(Vector3.up * (upToDownAngle - (torsoTwistFreedom - 0.5f)), Space.Self);
				}
				else {
					transform.Rotate(Vector3.up * (upToDownAngle + (torsoTwistFreedom - 0.5f)), Space.Self);
				}
				bodyAngle = HorizAngleBetween(Vector3.forward, transform.forward);
				legsAngleAtTorsoBreak = bodyAngle;
			}

			// Goes from 0 at the start of a leg turn to 1 at timeOfLegArrival and past 1
			// afterward, which ends the turn.
			float legRotateNormTime = 1.0f - ((timeOfLegArrival - Time.time) / legRealignmentDuration);
			if (legRotateNormTime < 1.0f) {
				float destAngleDelta = ClampAngle(destLowerAngle - legsAngleAtTorsoBreak);
				float bodyAngleDelta = ClampAngle(bodyAngle - legsAngleAtTorsoBreak);
				float currAngleDelta = destAngleDelta * legRealignmentSpeed.Evaluate(legRotateNormTime);
				// Rotates by the gap between where the curve puts the body and where it is, both
				// measured from legsAngleAtTorsoBreak, so the body lands at the start heading plus
				// destAngleDelta times the curve value.
				transform.Rotate(Vector3.up * (currAngleDelta - bodyAngleDelta), Space.Self);

				isShuffling = true;
			}

			float torsoMixingZeroAngle = HorizAngleBetween(Vector3.forward, upperMixingTransform.forward) - 90;
			float bodyDelta = HorizAngleBetween(transform.forward, upperMixingTransform.forward) - 90;
			upperMixingTransform.Rotate(Vector3.up * (currUpperAngle - torsoMixingZeroAngle + bodyDelta), Space.Self); //zero out current rotation, apply new rotation
		}
	}

	/// <summary>
	/// Returns elapsed pwn time as a fraction of PwnDuration, e.g. 1 s into a 4 s pwn gives 0.25;
	/// -1 means no pwn is running or it has reached its end.
	/// </summary>
	public float GetPwnProgress() {
		if (IsPwning && currentPwnAnimationState != null) {
			float time = Time.time - PwnStartedAt;
			float progress = time / PwnDuration;
			if (progress >= 1.0f) {
				return -1;
			}
			return progress;
		}
		return -1;
	}

	/// <summary>
	/// Ignored while a pwn runs. The clip is added once by name and plays on layer 4, fading out
	/// every other state.
	/// </summary>
	public void PlayPwnAnimation(AnimationClip clip, float duration, bool loopAnimation) {
		if (IsPwning) {
			return;
		}

		IsPwning = true;
		PwnStartedAt = Time.time;
		// Progress is measured against the shortened duration, while the clip speed below uses the
		// full duration.
		PwnDuration = duration - Twitch.PwnDefinition.AmountToShortenPwns;
		// Pwn bones move to the dynamic objects layer; StopPwnAnimation moves them back to the
		// ragdoll layer.
		SetLayerOfChildren(dynamicLayer);

		if (anim.GetClip(clip.name) == null) {
			anim.AddClip(clip, clip.name);
		}

		currentPwnAnimationState = anim[clip.name];
		currentPwnAnimationState.layer = 4;
		currentPwnAnimationState.blendMode = AnimationBlendMode.Blend;
		currentPwnAnimationState.wrapMode = loopAnimation ? WrapMode.Loop : WrapMode.ClampForever;

		if (!loopAnimation && duration > 0) {
			// A non-looping clip is stretched to the duration: a 2 s clip over 4 s plays at 0.5. A
			// duration of 0 or less keeps the clip's speed.
			currentPwnAnimationState.speed = currentPwnAnimationState.length / duration;
		}

		UpdateAnimationCulling();
		anim.CrossFade(clip.name, 0.5f, PlayMode.StopAll);
	}

	public void StopPwnAnimation() {
		if (!IsPwning) {
			return;
		}

		IsPwning = false;
		currentPwnAnimationState = null;
		UpdateAnimationCulling();
		SetLayerOfChildren(ragdollLayer);
	}

	/// <summary>
	/// Ends any pwn, picks a directional death clip or a custom one for the killing weapon, and
	/// schedules the switch to ragdoll; forceAnim plays it even when the mesh is off screen.
	/// </summary>
	public void PlayDeathAnimation(Twitch.DamageFlags damageFlags, float damageAngle, string weaponKilledById, bool forceAnim = false) {
		IsPwning = false;
		isDoingCustomDeath = false;

		//don't play death anims if we can't even see the character!
		if (!remotePlayer.CharacterMesh.isVisible && !forceAnim) {
			remotePlayer.EnableRagdoll(true);
			return;
		}

		//switch to ragdoll layer so we don't alter weapon animations (this allows us to play them after respawn)
		SetLayerOfChildren(ragdollLayer);

		// damageAngle in degrees picks the clip: 45 or less either way plays Back, 135 or more
		// plays Front, and in between positive plays Left and negative plays Right; e.g. 100 on a
		// head hit plays Full Die Head Left.
		if ((damageFlags & Twitch.DamageFlags.LAST_HIT_ON_HEAD) > 0) {
			if (Mathf.Abs(damageAngle) <= 45.0f) {
				currentDeathAnimationState = anim["Full Die Head Back"];
			}
			else if (Mathf.Abs(damageAngle) >= 135.0f) {
				currentDeathAnimationState = anim["Full Die Head Front"];
			}
			else if (damageAngle > 0) {
				currentDeathAnimationState = anim["Full Die Head Left"];
			}
			else {
				currentDeathAnimationState = anim["Full Die Head Right"];
			}
		}
		else {
			if (Mathf.Abs(damageAngle) <= 45.0f) {
				currentDeathAnimationState = anim["Full Die Body Back"];
			}
			else if (Mathf.Abs(damageAngle) >= 135.0f) {
				currentDeathAnimationState = anim["Full Die Body Front"];
			}
			else if (damageAngle > 0) {
				currentDeathAnimationState = anim["Full Die Body Left"];
			}
			else {
				currentDeathAnimationState = anim["Full Die Body Right"];
			}
		}

		// A matching custom death replaces the clip and sets its own timing; otherwise the ragdoll
		// takes over after 80 percent of the stock clip, e.g. 1.6 s into a 2 s clip.
		if (!CheckCustomDeath(weaponKilledById)) {
			UpdateAnimationCulling();
			GoRagdollAt = Time.time + 0.8f * currentDeathAnimationState.length;
		}

		// Fades out every other state, weapon layers included.
		anim.CrossFade(currentDeathAnimationState.name, 0.1f, PlayMode.StopAll);
	}

	//called by RemotePlayer.EquipWeapon, set WeaponAnims and remove & add animation clips for speed
	public void EquipWeapon(RemoteWeaponAnimations remoteWeaponAnimations) {
		if (remoteWeaponAnimations == null) {
			remoteWeaponAnimations = GetComponent<RemoteWeaponAnimations>(); //use default animations
		}

		weaponAnims = remoteWeaponAnimations;
		// Each state is registered once; states already registered are skipped.
		AddClipsFromWeaponState(remoteWeaponAnimations.standState);
		AddClipsFromWeaponState(remoteWeaponAnimations.idleState);
		AddClipsFromWeaponState(remoteWeaponAnimations.runState);
		AddClipsFromWeaponState(remoteWeaponAnimations.crouchState);
		AddClipsFromWeaponState(remoteWeaponAnimations.sprintState);
		AddClipsFromWeaponState(remoteWeaponAnimations.fireState);
		AddClipsFromWeaponState(remoteWeaponAnimations.reloadState);
		AddClipsFromWeaponState(remoteWeaponAnimations.aimState);
		AddClipsFromWeaponState(remoteWeaponAnimations.jumpState);
		AnimatePlayerAction(currStateFlags, lookDirection, velocityDirection);		//immediately return to proper animation based on last flags
	}

	/// <summary>
	/// Removes the weapon's clips, except names present when Awake ran, and unregisters its states.
	/// Null is ignored.
	/// </summary>
	public void UnequipWeapon(RemoteWeaponAnimations remoteWeaponAnimations) {
		if (remoteWeaponAnimations == null) {
			return;
		}
		RemoveClipsFromWeaponState(remoteWeaponAnimations.standState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.idleState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.runState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.crouchState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.sprintState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.fireState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.reloadState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.aimState);
		RemoveClipsFromWeaponState(remoteWeaponAnimations.jumpState);
	}

	/// <summary>
	/// Returns the character to an animated state with no pwn or death; the velocity samples are
	/// dropped so the next death samples afresh.
	/// </summary>
	public void Reset() {
		anim.Stop();
		isShuffling = false;
		IsPwning = false;
		if (currentPwnAnimationState != null && anim[currentPwnAnimationState.clip.name] != null) {
			anim.RemoveClip(currentPwnAnimationState.clip.name);
		}

		currentDeathAnimationState = null;
		currentPwnAnimationState = null;
		// Zero flags play standState on the upper body and idleAnimName on the legs.
		AnimatePlayerAction(0);
		rigidBodyAngularVelocities = null;
		rigidBodyPositions = null;
		remotePlayer.EnableRagdoll(false);
		DisableCullingTemporarily();
	}

	/// <summary>
	/// Switches the skeleton between physics and animation, turning bone colliders and layers with
	/// it.
	/// </summary>
	public void EnableRagdoll(bool enable) {
		IsRagdoll = enable;
		EnableBoneColliders(IsRagdoll);

		SetLayerOfChildren(ragdollLayer); //just to be safe
		// Clearing the death state stops FixedUpdate from sampling.
		currentDeathAnimationState = null;

		if (IsRagdoll) {
			// With the Animation disabled, physics alone poses the bones.
			anim.enabled = false;

			int i = 0;
			Rigidbody[] rigidBodies = remotePlayer.GetComponentsInChildren<Rigidbody>(true);
			foreach (Rigidbody rigidBod in rigidBodies) {
				rigidBod.isKinematic = false;
				rigidBod.useGravity = true;
				rigidBod.gameObject.layer = ragdollLayer;
				if (rigidBod.GetComponent<Collider>() != null) {
					rigidBod.GetComponent<Collider>().enabled = true;
				}

				// Velocities sampled in FixedUpdate are applied by index, so the death clip's
				// motion carries into the ragdoll; without samples, velocities are left as they
				// are.
				if (rigidBodyPositions != null && rigidBodyPositions.Length > i) {
					rigidBod.velocity = rigidBodyVelocities[i];
					rigidBod.angularVelocity = rigidBodyAngularVelocities[i];
				}
				i++;
			}
		}
		else {
			// -1 keeps FixedUpdate from switching to ragdoll again.
			GoRagdollAt = -1.0f;

			anim.enabled = true;

			Rigidbody[] rigidBodies = remotePlayer.GetComponentsInChildren<Rigidbody>(true);
			foreach (Rigidbody rigidBod in rigidBodies) {
				rigidBod.isKinematic = true;
				rigidBod.useGravity = false;
				if (rigidBod.GetComponent<Collider>() != null) {
					rigidBod.GetComponent<Collider>().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Only objects carrying a RagdollBodyPart, the rigidbody bones, change layer.
	/// </summary>
	public void SetLayerOfChildren(int layer) {
		foreach (RagdollBodyPart part in RagdollBodyParts) {
			part.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// The first entry listing the killing weapon id wins; its clip replaces the directional one,
	/// and the ragdoll waits 0.8 s plus the clip's playing time plus extraWaitTime, e.g. 0.8 +
	/// 3/1.5 + 0.5 = 3.3 s for a 3 s clip at speed 1.5 with 0.5 s extra.
	/// </summary>
	bool CheckCustomDeath(string killedByWeaponId) {
		if (storedCustomDeaths == null) {
			return false;
		}
		for (int i = 0; i < storedCustomDeaths.Length; ++i) {
			for (int j = 0; j < storedCustomDeaths[i].weaponIds.Length; ++j) {
				if (storedCustomDeaths[i].weaponIds[j] == killedByWeaponId) {
					currentDeathAnimationState = anim[storedCustomDeaths[i].clipName];
					GoRagdollAt = Time.time + 0.8f + currentDeathAnimationState.length / currentDeathAnimationState.speed +
						storedCustomDeaths[i].extraWaitTime;
					isDoingCustomDeath = true;
					UpdateAnimationCulling();
					PlayCustomDeathFeedback(storedCustomDeaths[i].clipName, 0.8f + storedCustomDeaths[i].extraWaitTime);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Every feedback object tagged with this clip name plays, for the given duration.
	/// </summary>
	void PlayCustomDeathFeedback(string clipName, float feedbackDuration) {
		if (feedbackScripts == null) {
			return;
		}

		for (int i = 0; i < feedbackScripts.Count; ++i) {
			if (feedbackScripts[i].ClipName == clipName) {
				feedbackScripts[i].PlayFeedback(feedbackDuration);
			}
		}
	}

	/// <summary>
	/// Turns each bone's collider and its RagdollBodyPart component on or off together.
	/// </summary>
	void EnableBoneColliders(bool en) {
		foreach (RagdollBodyPart part in RagdollBodyParts) {
			part.GetComponent<Collider>().enabled = en;
			part.enabled = en;
		}
	}

	/// <summary>
	/// Adds a weapon state's clips under their own names if absent and sets them up: the main clip
	/// loops on layer 2, the additive clip loops on layer 1 limited to upperMixingTransform, and
	/// the look clip clamps on layer 2.
	/// </summary>
	void AddClipsFromWeaponState(RemoteWeaponAnimations.WeaponAnimationState weaponState) {
		if (animStatesToRemove.Contains(weaponState)) {
			return;
		}
		animStatesToRemove.Add(weaponState);

		AnimationState state;
		if (weaponState.upperClip != null) {
			if (anim.GetClip(weaponState.upperClip.name) == null) {
				anim.AddClip(weaponState.upperClip, weaponState.upperClip.name);
			}
			state = anim[weaponState.upperClip.name];
			state.layer = 2;
			state.blendMode = AnimationBlendMode.Blend;
			state.wrapMode = WrapMode.Loop;
		}

		if (weaponState.upperAdditiveClip != null) {
			if (anim.GetClip(weaponState.upperAdditiveClip.name) == null) {
				anim.AddClip(weaponState.upperAdditiveClip, weaponState.upperAdditiveClip.name);
			}
			state = anim[weaponState.upperAdditiveClip.name];
			state.layer = 1;
			state.blendMode = AnimationBlendMode.Additive;
			state.wrapMode = WrapMode.Loop;
			state.AddMixingTransform(upperMixingTransform, true);
		}

		if (weaponState.upperLookClip != null) {
			if (anim.GetClip(weaponState.upperLookClip.name) == null) {
				anim.AddClip(weaponState.upperLookClip, weaponState.upperLookClip.name);
			}
			state = anim[weaponState.upperLookClip.name];
			state.layer = 2;
			state.blendMode = AnimationBlendMode.Blend;
			state.wrapMode = WrapMode.ClampForever;
			// The near-zero speed keeps the look clip almost still, so Update can set its
			// normalizedTime as a pitch.
			state.speed = 0.001f;
		}
	}

	/// <summary>
	/// Clip names that existed when Awake ran are kept, so stock states survive unequipping.
	/// </summary>
	void RemoveClipsFromWeaponState(RemoteWeaponAnimations.WeaponAnimationState weaponState) {
		animStatesToRemove.Remove(weaponState);

		if (weaponState.upperClip != null && anim.GetClip(weaponState.upperClip.name) != null && !StartingAnimations.Contains(weaponState.upperClip.name)) {
			anim.RemoveClip(weaponState.upperClip.name);
		}
		if (weaponState.upperAdditiveClip != null && anim.GetClip(weaponState.upperAdditiveClip.name) != null && !StartingAnimations.Contains(weaponState.upperAdditiveClip.name)) {
			anim.RemoveClip(weaponState.upperAdditiveClip.name);
		}
		if (weaponState.upperLookClip != null && anim.GetClip(weaponState.upperLookClip.name) != null && !StartingAnimations.Contains(weaponState.upperLookClip.name)) {
			anim.RemoveClip(weaponState.upperLookClip.name);
		}
	}

	/// <summary>
	/// Removes every clip of states still registered, without the StartingAnimations check that
	/// RemoveClipsFromWeaponState applies.
	/// </summary>
	void OnDestroy() {
		if (anim != null) {
			//shouldn't be any remaining
			foreach (RemoteWeaponAnimations.WeaponAnimationState weaponState in animStatesToRemove) {
				if (weaponState.upperClip != null && anim.GetClip(weaponState.upperClip.name) != null) {
					anim.RemoveClip(weaponState.upperClip.name);
				}
				if (weaponState.upperAdditiveClip != null && anim.GetClip(weaponState.upperAdditiveClip.name) != null) {
					anim.RemoveClip(weaponState.upperAdditiveClip.name);
				}
				if (weaponState.upperLookClip != null && anim.GetClip(weaponState.upperLookClip.name) != null) {
					anim.RemoveClip(weaponState.upperLookClip.name);
				}
			}
		}
		animStatesToRemove.Clear();
	}

	//internal animation function, used to find the right animation names for the current weapon and play them at the right speed
	void PlayUpperAnim(RemoteWeaponAnimations.WeaponAnimationState weaponAnimState, float speedModification) {
		currentUpperState = weaponAnimState;
		if (weaponAnimState.upperClip != null && anim.GetClip(weaponAnimState.upperClip.name) != null) {
			anim.CrossFade(weaponAnimState.upperClip.name, weaponAnimState.crossFade, PlayMode.StopAll);
			anim[weaponAnimState.upperClip.name].speed = speedModification;
		}
		if (weaponAnimState.upperAdditiveClip != null && anim.GetClip(weaponAnimState.upperAdditiveClip.name) != null) {
			anim.CrossFade(weaponAnimState.upperAdditiveClip.name, weaponAnimState.crossFade);
			anim[weaponAnimState.upperAdditiveClip.name].speed = speedModification;
		}
		if (weaponAnimState.upperLookClip != null && anim.GetClip(weaponAnimState.upperLookClip.name) != null) {
			anim.CrossFade(weaponAnimState.upperLookClip.name, weaponAnimState.crossFade);
		}
	}

	/// <summary>
	/// Any object whose name contains Weapon keeps its layer, and so do all of its children.
	/// </summary>
	void RecursivelySetLayerOfChildren(GameObject obj, int layer) {
		if (obj.name.Contains("Weapon")) {
			return;
		}

		obj.layer = layer;
		for (int i = 0; i < obj.transform.childCount; ++i) {
			RecursivelySetLayerOfChildren(obj.transform.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>
	/// Compares headings on the XZ plane, ignoring y: each heading is atan2(x, z) in degrees, and
	/// DeltaAngle gives the signed turn from v1 to v2 in -180..180. Forward to (1,0,0) gives 90;
	/// forward to (-1,0,0) gives -90.
	/// </summary>
	float HorizAngleBetween(Vector3 v1, Vector3 v2) {
		float angleOfObjFromForward = Mathf.Atan2(v1.x, v1.z) * Mathf.Rad2Deg;
		float angleOfDestFromForward = Mathf.Atan2(v2.x, v2.z) * Mathf.Rad2Deg;
		return Mathf.DeltaAngle(angleOfObjFromForward, angleOfDestFromForward);
	}

	/// <summary>
	/// Rotates the XZ part of a vector by amount radians and drops y; a zero-length result becomes
	/// Vector3.forward. Forward rotated by pi/2 gives about (-1, 0, 0).
	/// </summary>
	Vector3 RotateVector(Vector3 vector, float amount) {
		float cos = Mathf.Cos(amount);
		float sin = Mathf.Sin(amount);
		Vector3 newVector = new Vector3(vector.x, 0, vector.z);
		newVector.x = newVector.x * cos - newVector.z * sin;
		newVector.z = vector.x * sin + newVector.z * cos;
		if (newVector == Vector3.zero) {
			newVector = Vector3.forward;
		}
		return newVector;
	}

	/// <summary>
	/// Wraps once into -180..180, so it is exact only for inputs between -540 and 540; 190 becomes
	/// -170.
	/// </summary>
	float ClampAngle(float angle) {
		if (angle < -180) {
			angle += 360;
		}
		else if (angle > 180) {
			angle -= 360;
		}
		return angle;
	}

	/// <summary>
	/// Uses GUI.Label, so it only works when called from an OnGUI callback; it lists enabled states
	/// in a column at the screen's right edge, 20 pixels per row.
	/// </summary>
	public void PrintAnimations() {
		int width = 200, height = 20, y_shift = 20;

		GUI.Label(new Rect(Screen.width - width, y_shift, width, height), remotePlayer.AccountName + "'s Anim:");
		y_shift += height;

		foreach (AnimationState state in anim) {
			if (state.enabled) {
				GUI.Label(new Rect(Screen.width - width, y_shift, width, height), state.name);
				y_shift += height;
			}
		}
	}

	/// <summary>
	/// Counts LateUpdate calls left after DisableCullingTemporarily; LateUpdate decrements it down
	/// to zero.
	/// </summary>
	int ticksOfDisabledCulling;
	/// <summary>
	/// Sets the Animation to play even when off screen; called from Start, the AlwaysAnimate
	/// setter, pwn start and stop, and both death paths.
	/// </summary>
	void UpdateAnimationCulling() {
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
	}
	public void DisableCullingTemporarily() {
		ticksOfDisabledCulling = 3;
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
	}

}
