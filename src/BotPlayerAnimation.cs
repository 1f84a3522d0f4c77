/*
 * Drives a bot character's legacy Animation component from replicated player flags, splitting it
 * into lower-body locomotion clips on layer 4, weapon upper-body clips on layers 1 and 2, and a
 * grenade throw on layer 5. AnimatePlayerAction picks the clips. Update and LateUpdate then steer
 * the look pose and twist the torso and legs toward the look direction. Death runs as a
 * directional or custom clip while FixedUpdate measures bone velocities. When GoRagdollAt passes,
 * the ragdoll takes over with those velocities as its starting motion. Awake renames the imported
 * states, and every later call plays clips by those new names.
 */
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class BotPlayerAnimation : MonoBehaviour
{
	public bool							AlwaysAnimate		{ set { alwaysAnimate = true; UpdateAnimationCulling(); } }
	/// <summary>
	/// Set only by EnableRagdoll. While true, Update copies forearm poses onto the twist bones.
	/// </summary>
	public bool							IsRagdoll			{ get; private set; }
	/// <summary>
	/// Set by PlayPwnAnimation and cleared by StopPwnAnimation, Reset and both death paths. While
	/// true, AnimatePlayerAction returns early and LateUpdate stops steering the torso.
	/// </summary>
	public bool							IsPwning			{ get; private set; }

	/// <summary>
	/// The next-shot time is kept per weapon id in canFireAgainAtDictionary, so swapping weapons
	/// keeps each one's cooldown. A read needs an entry for currWeaponId first; EquipWeapon and
	/// OnRespawn store one.
	/// </summary>
	private float						canFireAgainAt		{ get{ return canFireAgainAtDictionary[currWeaponId]; } set{ canFireAgainAtDictionary[currWeaponId] = value; } }

	/// <summary>
	/// Drops every weapon's cooldown and seeds the current weapon at the present time, so the bot
	/// can fire at once after respawn.
	/// </summary>
	public void OnRespawn()
	{
		canFireAgainAtDictionary.Clear();
		canFireAgainAt = Time.time;
	}

	/// <summary>
	/// Reports true while the upper clip of the reload state is playing.
	/// </summary>
	public bool IsEquipping
	{
		get
		{
			return anim.IsPlaying(weaponAnims.reloadState.upperClip.name);
		}
	}
	public bool IsSprinting
	{
		get
		{
			return anim.IsPlaying(weaponAnims.sprintState.upperClip.name);
		}
	}
	/// <summary>
	/// Each null check returns false, so the property can be polled before Awake and EquipWeapon
	/// have filled weaponAnims.
	/// </summary>
	public bool IsAttackEquipping
	{
		get
		{
			if (weaponAnims == null)
				return false;
			if (weaponAnims.fireState == null)
				return false;
			if (weaponAnims.fireState.upperClip == null)
				return false;
			if (anim == null)
				return false;

			return anim.IsPlaying(weaponAnims.fireState.upperClip.name);
		}
	}
	/// <summary>
	/// True until the time DoFire pushed forward for the current weapon.
	/// </summary>
	public bool IsFiring
	{
		get
		{
			bool isFiring = Time.time < canFireAgainAt;
			return isFiring;
		}
	}
	public LocalPlayerAnimation.ReloadAnimState ReloadState
	{
		get
		{
			if (anim.IsPlaying(weaponAnims.reloadState.upperClip.name))
			{
				return LocalPlayerAnimation.ReloadAnimState.Reloading;
			}
			return LocalPlayerAnimation.ReloadAnimState.NotReloading;
		}
	}

	public bool							IsZoomed			{ get { return aiBot.IsZooming; } }
	/// <summary>
	/// True only while the grenade is the equipped weapon and the fire state's upper clip is still
	/// playing.
	/// </summary>
	public bool							IsThrowing
	{
		get	
		{
			if (localBotPlayer.EquippedWeapon != null && localBotPlayer.EquippedWeapon == localBotPlayer.GrenadeWeapon && anim.IsPlaying( weaponAnims.fireState.upperClip.name ))
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Pushes the next-shot time one shot interval past now. At 10 shots per second, the bot counts
	/// as firing for 0.1 s. With no weapon equipped, the time stays at now and IsFiring is false.
	/// </summary>
	public void DoFire()
	{
		canFireAgainAt = Time.time;

		if (localBotPlayer.EquippedWeapon != null)
		{
			float shotsPerSecond = localBotPlayer.EquippedWeapon.Settings.ShotsPerSecond.GetValue();
			canFireAgainAt += 1.0f / shotsPerSecond;
		}
	}

	/// <summary>
	/// Sets up state that everything later relies on, in a fixed order. It caches layers and
	/// sibling components, then tags the bones. It records the starting clip names, renames and
	/// layers the built-in states, and registers custom deaths. Last, it equips the default weapon
	/// animations and switches to animated mode.
	/// </summary>
	void Awake()
	{
		ragdollLayer = LayerMask.NameToLayer("Ragdoll");
		dynamicLayer = LayerMask.NameToLayer("dynamic objects");

		// Seeds the torso yaw and the legs' target yaw with the same value, so the first
		// LateUpdate starts with no twist between them.
		currUpperAngle = Vector3.Angle(Vector3.forward, lookDirection);
		destLowerAngle = currUpperAngle;

		localBotPlayer = GetComponent<LocalBotPlayer>();
		aiBot = GetComponent<ZALDATEC.AiBot>();

		// find bone colliders
		Rigidbody[] boneColliders = localBotPlayer.GetComponentsInChildren<Rigidbody>(true);
		foreach(Rigidbody rb in boneColliders)
		{
			// Every Rigidbody under the bot, inactive ones included, gets a RagdollBodyPart.
			// SetLayerOfChildren and EnableBoneColliders work only through this list.
			RagdollBodyParts.Add( rb.gameObject.AddComponent<RagdollBodyPart>() );
		}

		// animations
		foreach (AnimationState startingState in anim)
		{
			// These names mark clips the prefab already had. RemoveClipsFromWeaponState will not
			// remove them when a weapon is unequipped.
			StartingAnimations.Add(startingState.name);
		}

		// lower
		AnimationState state = anim["Jump_Start"];
		// Renaming the state changes the key used to look it up. AnimatePlayerAction and the death
		// code play "Lower ..." and "Full Die ..." names, so each rename must match those strings
		// exactly.
		state.name = "Lower Jump Start";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Default;
		
		state = anim["Jump"];
		state.name = "Lower Jump";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;

		state = anim["Jump_Land"];
		state.name = "Lower Jump Land";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;

		state = anim["L_Idle"];
		state.name = idleAnimName;
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;

		state = anim["L_Crouch"];
		state.name = "Lower Crouch";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;

		state = anim["L_Walk"];
		state.name = "Lower Walk Forward";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;

		state = anim["L_Run"];
		state.name = "Lower Run Forward";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;

		state = anim["L_Run_Back"];
		state.name = "Lower Run Backward";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Run_Left"];
		state.name = "Lower Strafe Left";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Run_Right"];
		state.name = "Lower Strafe Right";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;

		state = anim["L_Crouch_Run"];
		state.name = "Lower Crawl Forward";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Crouch_Back"];
		state.name = "Lower Crawl Backward";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Crouch_Left"];
		state.name = "Lower Crawl Left";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Crouch_Right"];
		state.name = "Lower Crawl Right";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Sprint"];
		state.name = "Lower Sprint";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Shuffle_Left"];
		state.name = "Lower Standing Shuffle Left";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		state = anim["L_Shuffle_Right"];
		state.name = "Lower Standing Shuffle Right";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;
		
		// die
		state = anim["Death_BS_Front"];
		state.name = "Full Die Body Front";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		state = anim["Death_HS_Front"];
		state.name = "Full Die Head Front";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		state = anim["Death_BS_Back"];
		state.name = "Full Die Body Back";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		state = anim["Death_HS_Back"];
		state.name = "Full Die Head Back";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		state = anim["Death_BS_Left"];
		state.name = "Full Die Body Left";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		state = anim["Death_HS_Left"];
		state.name = "Full Die Head Left";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		state = anim["Death_BS_Right"];
		state.name = "Full Die Body Right";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		state = anim["Death_HS_Right"];
		state.name = "Full Die Head Right";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.ClampForever;
		
		// upper
		state = anim["U_Grenade"];
		state.name = "Throw Grenade";
		state.layer = 5;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Once;
		// The throw is limited to the bones under grenadeThrowTransform, so it layers over the
		// weapon pose without moving the legs.
		state.AddMixingTransform(grenadeThrowTransform);

		// Spaceship UI person  - has to go here because the UI lives on the same GO as the player
		state = anim["UI_Idle"];
		state.name = "UI Idle";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Loop;

		state = anim["UI_LoadWarmUp"];
		state.name = "UI Load Warm Up";
		state.layer = 4;
		state.blendMode = AnimationBlendMode.Blend;
		state.wrapMode = WrapMode.Default;

		// custom deaths
		CustomDeathInfoStorage storage = Resources.Load("CustomDeathInfoStorage") as CustomDeathInfoStorage;
		// Without the resource asset, storedCustomDeaths stays null, and CheckCustomDeath then
		// always returns false.
		if (storage != null)
		{
			storedCustomDeaths = storage.customDeaths;
		}
		else
		{
			storedCustomDeaths = null;
		}
		for (int i = 0; storedCustomDeaths != null && i < storedCustomDeaths.Length; i++)
		{ 
			AnimationClip clip = anim.GetClip(storedCustomDeaths[i].clipName);

			// HACK: because the animations get triggered by name rather than a persisted reference, we need a quick way to ensure names are unique
			// just keep incrementing until we find an index that creates a new, unique entry
			int index = 0;
			// The loop runs only when the stored name is already taken. It appends the first free
			// number, so if "Die" and "Die0" exist, the entry becomes "Die1". The new name is
			// written back into the shared asset entry.
			while (clip != null)
			{ 
				if (anim.GetClip(storedCustomDeaths[i].clipName + index) != null)
				{
					index++;
					// existing
					continue;
				}
				else
				{ 
					// --- else, we have found a unique index
					storedCustomDeaths[i].clipName += index;
					break;
				}
			}
			
			// add unique clip
			if( storedCustomDeaths[i].customClipControl )
			{
				// --- we have to pass in specific data about a custom animation
				anim.AddClip(storedCustomDeaths[i].clip, storedCustomDeaths[i].clipName, storedCustomDeaths[i].startFrame, storedCustomDeaths[i].endFrame, storedCustomDeaths[i].loopFrame);
			}
			else
			{
				// --- we simply add the standard version, unmodified
				anim.AddClip(storedCustomDeaths[i].clip, storedCustomDeaths[i].clipName);
			}
			// The state is looked up by the name just added, so it must come after AddClip and
			// after the name has been made unique.
			state = anim[storedCustomDeaths[i].clipName];
			state.layer = storedCustomDeaths[i].layer;
			state.blendMode = storedCustomDeaths[i].blendMode;
			state.wrapMode = storedCustomDeaths[i].wrapMode;
			state.speed = storedCustomDeaths[i].customSpeed;

			if (storedCustomDeaths[i].feedbackPrefab != null)
			{
				if (feedbackScripts == null)
				{
					feedbackScripts = new System.Collections.Generic.List<CustomDeathFeedback>();
				}
				// The feedback object is parented under the pelvis bone. It is tagged with the
				// clip name so PlayCustomDeathFeedback can find it by that name.
				GameObject feedbackInstance = (GameObject) Instantiate(storedCustomDeaths[i].feedbackPrefab, this.transform.Find("C_RobotBase/Bip01/Bip01 Pelvis"), false);
				CustomDeathFeedback feedbackScript = feedbackInstance.GetComponent<CustomDeathFeedback>();
				feedbackScript.ClipName = storedCustomDeaths[i].clipName;

				feedbackScripts.Add(feedbackScript);
			}
		}

		// 1st person cleanup
		currStateFlags = 0;
		// Passing null falls back to the RemoteWeaponAnimations on this GameObject. This loads the
		// weapon clips and plays the first upper and lower states through AnimatePlayerAction.
		EquipWeapon(null);

		// ragdoll mode
		EnableRagdoll(false);

		// find arm transforms
		neckTransform = transform.Find("C_RobotBase/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck");
		// The four arm lookups start from the neck bone, so they rely on the neck path above
		// resolving.
		leftArmTransform = neckTransform.Find("Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm");
		leftTwistTransform = neckTransform.Find("Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L ForeTwist");
		rightArmTransform = neckTransform.Find("Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm");
		rightTwistTransform = neckTransform.Find("Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R ForeTwist");        
	}

	/// <summary>
	/// Runs after flag changes to blend the upper-body look and run poses. For ragdolls and custom
	/// deaths, it also keeps the forearm twist bones attached to the forearms.
	/// </summary>
	void Update()
	{
		// no reason to pay the cost for characters that aren't visible
		if( !localBotPlayer.CharacterMesh.isVisible )
		{
			return;
		}

		// UPPER BODY LOOK
		if (currentUpperState.upperLookClip != null)
		{
			AnimationState currUpperLook = anim[ currentUpperState.upperLookClip.name ];

			// The look clip is held nearly still (speed 0.001), and its normalized time stands for
			// a pitch. Time 0 maps to 180 degrees and time 1 maps to 0 degrees.
			float currUpperAngleNorm = (1.0f - currUpperLook.normalizedTime) * 180;// <--- normalized (inline)
			// The curve remaps the angle from world up to the look direction, where 90 means
			// level, into the clip's angle range.
			float destUpperAngle = actualLookAnimStraight.Evaluate(Vector3.Angle(Vector3.up, lookDirection));

			// apply subtle look animation correction based on the movement state we are in
			if (anim.IsPlaying("Lower Run Forward"))
			{
				// While running forward, the target pitch drops by up to 15 degrees in step with
				// the run clip's weight.
				destUpperAngle = Mathf.Min(180, destUpperAngle - 15.0f * anim["Lower Run Forward"].weight);
			}
			float animDiff = (destUpperAngle - currUpperAngleNorm);
			// Each frame moves the pose 20% of the way to the target. Example: time 0.5 is 90
			// degrees, and a target of 120 gives 96 degrees, so the new time is 1 - 96/180 ≈
			// 0.467.
			currUpperLook.normalizedTime = 1.0f - ((currUpperAngleNorm + animDiff * 0.2f) / 180);// <--- de-normalized (inline)
		}

		// update running anim
		if (currentUpperState.upperAdditiveClip != null)
		{
			// The additive state is read from the current upper state, and its weight is only changed
			// while the run state is the current upper state.
			AnimationState currUpperAdditive = anim[ currentUpperState.upperAdditiveClip.name ];
			if (currUpperAdditive != null)
			{
				if (currentUpperState == weaponAnims.runState)
				{
					// The weight peaks at 1 when looking level (90 degrees from up) and falls to 0
					// when looking straight up or down. At 45 degrees it is 0.5.
					float weight = 1.0f - Mathf.Abs(Vector3.Angle(Vector3.up, lookDirection) - 90) / 90.0f;
					currUpperAdditive.weight = weight;
				}
			}
		}

		// full ragdoll lag FIX
		if (IsRagdoll || isDoingCustomDeath)
		{
			// In ragdoll and custom-death modes, the twist bones are copied onto the forearms so
			// they do not trail behind the physics-driven arms.
			leftTwistTransform.position = leftArmTransform.position;
			leftTwistTransform.rotation = leftArmTransform.rotation;

			rightTwistTransform.position = rightArmTransform.position;
			rightTwistTransform.rotation = rightArmTransform.rotation;
		}
	}

	void Start()
	{
		UpdateAnimationCulling();
	}

	/// <summary>
	/// Runs only while a death clip is active and a ragdoll time is set. When that time passes, it
	/// hands over to the ragdoll. Until then, each physics step records every bone's velocity and
	/// angular velocity by finite differences. Example: a bone that moved 0.05 m in a 0.02 s step
	/// gets 2.5 m/s, and EnableRagdoll(true) applies it.
	/// </summary>
	public void FixedUpdate()
	{
		// This is for death animations. We need to track death animation velocities while they happen, so when we switch into ragdoll mode we can create a desired impulse
		if (currentDeathAnimationState == null || GoRagdollAt <= 0)
		{
			return;
		}

		if (GoRagdollAt < Time.time && !IsRagdoll)
		{
			isDoingCustomDeath = false;
			// This goes through LocalBotPlayer, not this class's EnableRagdoll. Either path sets
			// IsRagdoll, which keeps this branch from running again.
			localBotPlayer.EnableRagdoll(true);
		}
		else
		{
			if (currentDeathAnimationState.normalizedTime > 0)
			{
				Rigidbody[] rigidBodies = localBotPlayer.GetComponentsInChildren<Rigidbody>(true);
				// The arrays are reallocated only when the bone count changes, so the previous
				// step's samples carry over between steps.
				if (rigidBodyPositions == null || rigidBodyPositions.Length != rigidBodies.Length)
				{
					rigidBodyPositions = new Vector3[rigidBodies.Length];
					rigidBodyQuaternions = new Quaternion[rigidBodies.Length];
					rigidBodyVelocities = new Vector3[rigidBodies.Length];
					rigidBodyAngularVelocities = new Vector3[rigidBodies.Length];
				}

				int i = 0;
				foreach (Rigidbody rb in rigidBodies)
				{
					Quaternion deltaRotation = rb.rotation * Quaternion.Inverse(rigidBodyQuaternions[i]);
					float angle;
					Vector3 axis;
					deltaRotation.ToAngleAxis(out angle, out axis);

					// ToAngleAxis returns degrees, so the angle is converted to radians to match
					// Rigidbody.angularVelocity, which is in radians per second.
					rigidBodyAngularVelocities[i] = axis * angle * Mathf.Deg2Rad / Time.deltaTime;
					rigidBodyVelocities[i] = (rb.position - rigidBodyPositions[i]) / Time.deltaTime;

					rigidBodyPositions[i] = rb.position;
					rigidBodyQuaternions[i] = rb.rotation;
					i++;
				}
			}
		}
	}
    
	public void AnimatePlayerAction(PlayerFlags stateFlags)
	{
		AnimatePlayerAction(stateFlags, lookDirection, velocityDirection);
	}
	/// <summary>
	/// Stores the new flags and directions, which Update and LateUpdate read later. It then picks
	/// one upper-body state by priority: reload, fire, jump, sprint, aim, crouch, move, rest,
	/// stand. The lower-body clip is picked separately from jump, sprint, movement direction,
	/// shuffle and crouch. Clip speeds are scaled by speed over each state's base speed.
	/// </summary>
	public void AnimatePlayerAction(PlayerFlags stateFlags, Vector3 lookDirection, Vector3 velocityDirection)
	{
		PlayerFlags prevFlags = currStateFlags;

		currStateFlags = stateFlags;
		this.lookDirection = lookDirection;
		this.velocityDirection = velocityDirection;

		float currSpeed = velocityDirection.magnitude;

		bool isPwning = (ushort) (currStateFlags & PlayerFlags.IsPwning) > 0;
		bool isJumping = (ushort) (currStateFlags & PlayerFlags.IsJumping) > 0;
		bool isSprinting = (ushort) (currStateFlags & PlayerFlags.IsSprinting) > 0;
		bool isMoving = (ushort) (currStateFlags & PlayerFlags.IsMoving) > 0;

		// The previous frame's moving flag, decoded from the flags replaced above.
		bool[] wasMoving = new bool[ 1 ];
		wasMoving[ 0 ] = (ushort) (prevFlags & PlayerFlags.IsMoving) > 0;

		bool isReloading = (ushort) (currStateFlags & PlayerFlags.IsReloading) > 0;
		bool isFiring = (ushort) (currStateFlags & PlayerFlags.IsFiring) > 0;
		bool isCrouching = (ushort) (currStateFlags & PlayerFlags.IsCrouching) > 0;
		bool isAiming = (ushort) (currStateFlags & PlayerFlags.IsAiming) > 0;		// Phase In
		bool isResting = (ushort) (currStateFlags & PlayerFlags.IsResting) > 0;		// Phase Out (Idle)
		bool isThrowingGrenade = (ushort) (currStateFlags & PlayerFlags.IsThrowingGrenade) > 0;

        bool isMovingNotSprinting = isMoving && !isJumping && !isSprinting;
        // A jump counts as falling once vertical velocity turns negative. The lower body then
        // switches from the jump start clip to the landing clip.
        bool isFalling = isJumping && velocityDirection.y < 0.0f;

        // Either a pwn flag from the network or a local pwn clip locks the pose. The new flags and
        // directions are still stored above, so steering picks up once the lock ends.
        if( isPwning || IsPwning )
		{
			return;
		}
		if (isMoving)
		{
			destLowerAngle = currUpperAngle;

			// When movement starts, the legs begin realigning over legRealignmentDuration from
			// their current yaw. LateUpdate carries out the turn.
			if (!wasMoving[ 0 ])
			{
				timeOfLegArrival = Time.time + legRealignmentDuration;
				legsAngleAtTorsoBreak = HorizAngleBetween(Vector3.forward, transform.forward);
			}
		}

		// Upper body animation
		if (isReloading)
		{
			PlayUpperAnim(weaponAnims.reloadState, 1.0f);
		}
		else if ( isFiring )
		{
			PlayUpperAnim(weaponAnims.fireState, 1.0f);
		}
		else if (isJumping)
		{
			PlayUpperAnim(weaponAnims.jumpState, 1.0f);
		}
		else if (isSprinting)
		{
			// The upper clip's speed is scaled by the ratio of current speed to the state's base
			// speed. At half the base sprint speed, the clip plays at 0.5.
			PlayUpperAnim(weaponAnims.sprintState, currSpeed / baseSprintSpeed);
		}
		else if (isAiming)
		{
			PlayUpperAnim(weaponAnims.aimState, currSpeed / baseWalkSpeed);
		}
		else if (isCrouching)
		{
			PlayUpperAnim(weaponAnims.crouchState, currSpeed / baseCrawlSpeed);
		}
		else if (isMovingNotSprinting)
		{
			PlayUpperAnim(weaponAnims.runState, currSpeed / baseRunSpeed);
		}
		else if (isResting)
		{
			PlayUpperAnim(weaponAnims.idleState, 1.0f);
		}
		else
		{
			PlayUpperAnim(weaponAnims.standState, 1.0f);
		}

		// After the upper clip, whose StopAll would otherwise fade the throw out at once.
		if (isThrowingGrenade)
		{
			anim.CrossFade("Throw Grenade", 0.3f);
		}

		// Lower body animation (independent of upper body animation)
		if (isJumping)
		{
			if (!isFalling)
			{
				anim.CrossFade("Lower Jump Start", 0.1f);
			}
			else if (isFalling)
			{
				anim.CrossFade("Lower Jump Land", 0.25f);
			}
		}
		else if (isSprinting && currSpeed > 0.05f)
		{
			anim["Lower Sprint"].speed = currSpeed / baseSprintSpeed;
			anim.CrossFade("Lower Sprint", 0.15f);
		}
		else if ( isMovingNotSprinting && currSpeed > 0.05f )
		{
			float relativeAngle = 0.0f;
			if ( velocityDirection.magnitude > 0 )
			{
				// Signed yaw of the movement relative to the look direction. Positive means moving
				// to the look's right, and 90 is a pure right strafe.
				relativeAngle = HorizAngleBetween(lookDirection, velocityDirection);
			}

			AnimationState currRunAnim;
			float baseSpeed;
			if( isCrouching )
			{
				// Quadrants for the legs: ±45 degrees is forward, beyond ±135 is backward, and
				// between them the sign gives right or left. Strafe clips use their own base
				// speeds.
				if ( Mathf.Abs( relativeAngle ) <= 45 )
				{
					currRunAnim = anim[ "Lower Crawl Forward" ];
					baseSpeed = baseCrawlSpeed;
				}
				else if ( Mathf.Abs( relativeAngle ) >= 135 )
				{
					currRunAnim = anim[ "Lower Crawl Backward" ];
					baseSpeed = baseCrawlSpeed;
				}
				else if ( relativeAngle > 0 )
				{
					// --- running right
					currRunAnim = anim[ "Lower Crawl Right" ];
					baseSpeed = baseCrawStrafeSpeed;
				}
				else
				{
					// --- running left
					currRunAnim = anim[ "Lower Crawl Left" ];
					baseSpeed = baseCrawStrafeSpeed;
				}
			}
			else
			{
				// values in degrees
				if( Mathf.Abs( relativeAngle ) <= 45 )
				{
					// --- running forward
					string currAnimName =  "Lower Run Forward";
					baseSpeed = baseRunSpeed;

					// Below runWalkThreshold, forward movement uses the walk clip and the walk
					// base speed instead of the run clip.
					if( currSpeed <= runWalkThreshold )
					{
						currAnimName = "Lower Walk Forward";
						baseSpeed = baseWalkSpeed;
					}

					currRunAnim = anim[ currAnimName ];
				}
				else if ( Mathf.Abs( relativeAngle ) >= 135 )
				{
					// --- running backwards
					currRunAnim = anim[ "Lower Run Backward" ];
					baseSpeed = baseRunSpeed;
				}
				else if ( relativeAngle > 0 )
				{
					// --- running right
					currRunAnim = anim[ "Lower Strafe Right" ];
					baseSpeed = baseStrafeSpeed;
				}
				else
				{
					// --- running left
					currRunAnim = anim[ "Lower Strafe Left" ];
					baseSpeed = baseStrafeSpeed;
				}

			}
			anim.CrossFade( currRunAnim.name, 0.2f);
			currRunAnim.speed = currSpeed / baseSpeed;
			if( this.currRunAnim != null && currRunAnim != this.currRunAnim )
			{ 	// since the running animations are close tied, we need to match them for smoother movement state switching
				// Copying the previous locomotion clip's time keeps the foot cycle in phase when
				// the direction changes. This assumes the clips share a cycle layout.
				currRunAnim.time = this.currRunAnim.time;
			}
			this.currRunAnim = currRunAnim;
		}
		else if (isShuffling && !isCrouching)
		{
			anim.CrossFade("Lower Standing Shuffle Right", 0.2f);
		}
		else
		{
			anim.CrossFade(isCrouching ? "Lower Crouch" : idleAnimName, 0.25f);
		}
	}
    
	/// <summary>
	/// Runs after animation to steer the torso toward the look yaw. Once the twist exceeds
	/// torsoTwistFreedom, it turns the body root and eases the legs round along a curve. It then
	/// applies the resulting twist to the upper mixing bone. It also counts down the culling ticks,
	/// even for invisible bots.
	/// </summary>
	void LateUpdate()
	{
		if (ticksOfDisabledCulling > 0)
		{
			ticksOfDisabledCulling--;
		}

		// no reason to pay the cost for characters that aren't visible
		if( !localBotPlayer.CharacterMesh.isVisible )
		{
			return;
		}

		bool isControllable = (ushort) (currStateFlags & PlayerFlags.IsResting) == 0 && (ushort) (currStateFlags & PlayerFlags.IsPwning) == 0 && !IsPwning && !localBotPlayer.ThirdPersonRagdoll;
		isShuffling = false;
		if (isControllable)
		{
			float desiredUpperAngle = HorizAngleBetween(Vector3.forward, lookDirection);
			float upperAngleDelta = ClampAngle(desiredUpperAngle - currUpperAngle);
			// The torso eases 20% toward the target yaw, capped at 20 degrees per frame. A
			// 100-degree gap turns it 20 degrees, and a 10-degree gap turns it 2 degrees.
			currUpperAngle += Mathf.Clamp(upperAngleDelta * 0.2f, -20, 20);
			currUpperAngle = ClampAngle(currUpperAngle);
			
			float lowerAngle = HorizAngleBetween(Vector3.forward, transform.forward);
			float lowerUpperDelta = ClampAngle(currUpperAngle - lowerAngle);
			
			// Past the twist limit, the root turns so the remaining twist is torsoTwistFreedom -
			// 0.5. With a limit of 60 and a twist of 80, the root turns 20.5 degrees and 59.5
			// remain. The legs' target becomes the torso yaw, and realignment restarts from here.
			if (Mathf.Abs(lowerUpperDelta) > torsoTwistFreedom)
			{
				timeOfLegArrival = Time.time + legRealignmentDuration;
				destLowerAngle = currUpperAngle;
				if (lowerUpperDelta > 0)
				{
					transform.Rotate(Vector3.up * (lowerUpperDelta - (torsoTwistFreedom - 0.5f)), Space.World);
				}
				else
				{
					transform.Rotate(Vector3.up * (lowerUpperDelta + (torsoTwistFreedom - 0.5f)), Space.World);
				}
				lowerAngle = HorizAngleBetween(Vector3.forward, transform.forward);
				legsAngleAtTorsoBreak = lowerAngle;
			}
			
			// Progress of the leg realignment, from 0 to 1. With a 0.5 s duration and 0.25 s left,
			// rlap is 0.5. Values past 1 mean the legs have arrived, so shuffling stops.
			float rlap = 1.0f - (timeOfLegArrival - Time.time) / legRealignmentDuration;
			if (rlap < 1.0f)
			{
				float lowerDeltaFromBreak = ClampAngle(destLowerAngle - legsAngleAtTorsoBreak);
				
				float lowerFrame = ClampAngle(lowerAngle - legsAngleAtTorsoBreak);
				
				float wantedLowerFrame = lowerDeltaFromBreak * legRealignmentSpeed.Evaluate(rlap);
				
				// Rotates only the gap between where the curve wants the legs and where they are
				// now, both measured from the yaw at the torso break.
				transform.Rotate(Vector3.up * (wantedLowerFrame - lowerFrame), Space.World);
				
				isShuffling = true;
			}
			
			// NOTE: this is for matching the capsule collider with the upper look direction
			float normConstant = 90;
			float currAngle = HorizAngleBetween (Vector3.forward, upperMixingTransform.forward) - normConstant;
			float angleDiff = HorizAngleBetween (transform.forward, upperMixingTransform.forward) - normConstant;
			
			// The two 90-degree shifts cancel, so the added rotation works out to currUpperAngle
			// minus the body's yaw, before wrapping. For a torso at 30 degrees and a body at 10,
			// the bone turns 20 degrees on top of its animated pose.
			upperMixingTransform.Rotate(Vector3.up * (currUpperAngle - currAngle + angleDiff), Space.World);
		}
	}

	// PWNING
	public float GetPwnProgress()
	{
		if (IsPwning && currentPwnAnimationState != null)
		{
			float PwnTime = Time.time - PwnStartedAt;
			float calculate = PwnTime / PwnDuration;
			return (calculate >= 1.0f) ? -1 : calculate;
		}

		return -1;
	}

	/// <summary>
	/// Ignored while a pwn is already running. Otherwise the clip is added once, put on the
	/// full-body layer 4, and cross-faded in with StopAll so every other clip fades out. A
	/// non-looping clip is sped up or slowed to fit the duration. A 3 s clip over 1.5 s plays at
	/// speed 2.
	/// </summary>
	public void PlayPwnAnimation( AnimationClip clip, float duration, bool loopAnimation )
	{
		if (IsPwning)
		{
			return;
		}

		IsPwning = true;

		PwnStartedAt = Time.time;
		// The reported duration is shorter than the one used to time the clip, so GetPwnProgress
		// hits -1 slightly before the clip ends.
		PwnDuration = duration - PwnDefinition.AmountToShortenPwns;

		SetLayerOfChildren(dynamicLayer);

		if (anim.GetClip(clip.name) == null)
		{
			anim.AddClip(clip, clip.name);
		}
		currentPwnAnimationState = anim[ clip.name ];

		currentPwnAnimationState.layer = 4;
		currentPwnAnimationState.blendMode = AnimationBlendMode.Blend;
		currentPwnAnimationState.wrapMode = loopAnimation ? WrapMode.Loop : WrapMode.ClampForever;
		UpdateAnimationCulling();
		
		if (duration > 0 && !loopAnimation)
		{
			anim[ clip.name ].speed = anim[ clip.name ].length / duration;
		}

		anim.CrossFade( clip.name , 0.5f, PlayMode.StopAll);
	}

	/// <summary>
	/// Clears the pwn lock and restores the ragdoll layer on the bone objects. The pwn clip stays
	/// on the component until Reset.
	/// </summary>
	public void StopPwnAnimation()
	{
		if( !IsPwning )
		{
			return;
		}

		IsPwning = false;
		
		currentPwnAnimationState = null;
		UpdateAnimationCulling();
		
		SetLayerOfChildren( ragdollLayer );
	}

	/// <summary>
	/// Picks a full-body death clip from the headshot flag and the hit angle. At most 45 degrees is
	/// from the back, at least 135 is from the front, and between them a positive angle is from the
	/// left. A body shot at 90 plays "Full Die Body Left". The ragdoll takes over at 80% of the
	/// clip's length, so a 2 s clip hands over after 1.6 s.
	/// </summary>
	public void PlayDeathAnimation(DamageFlags damageFlags, float damageAngle, bool forceAnim = false, string weaponKilledById = "")
	{
		IsPwning = false;
		
		// An unseen bot goes straight to ragdoll, unless forceAnim is set. No bone velocities have
		// been sampled then.
		if (!localBotPlayer.CharacterMesh.isVisible && !forceAnim)
		{ // Don't animate death if we aren't watching the player.
			localBotPlayer.EnableRagdoll(true);
			return;
		}

		SetLayerOfChildren(ragdollLayer);

		if ((byte) (damageFlags & DamageFlags.Headshot) > 0)
		{
			if (Mathf.Abs(damageAngle) <= 45)	// From Back
			{
				currentDeathAnimationState = anim["Full Die Head Back"];
			}
			else if (Mathf.Abs(damageAngle) >= 135)	// From Front
			{
				currentDeathAnimationState = anim["Full Die Head Front"];
			}
			else if (damageAngle > 0)			// From Left
			{
				currentDeathAnimationState = anim["Full Die Head Left"];
			}
			else								// From Right
			{
				currentDeathAnimationState = anim["Full Die Head Right"];
			}
		}
		else
		{
			if (Mathf.Abs(damageAngle) <= 45)	// From Back
			{
				currentDeathAnimationState = anim["Full Die Body Back"];
			}
			else if (Mathf.Abs(damageAngle) >= 135)	// From Front
			{
				currentDeathAnimationState = anim["Full Die Body Front"];
			}
			else if (damageAngle > 0)			// From Left
			{
				currentDeathAnimationState = anim["Full Die Body Left"];
			}
			else								// From Right
			{
				currentDeathAnimationState = anim["Full Die Body Right"];
			}
		}

		UpdateAnimationCulling();

		float waitPeriod = 0.8f;
		GoRagdollAt = Time.time + waitPeriod * currentDeathAnimationState.length;

		anim.CrossFade(currentDeathAnimationState.name, 0.1f, PlayMode.StopAll);
	}

	/// <summary>
	/// Makes the given clip set current, registers its clips, and re-runs AnimatePlayerAction so
	/// the new weapon's pose shows at once. A weapon id seeds that weapon's cooldown only the first
	/// time it is seen, so returning to a weapon keeps its pending shot time.
	/// </summary>
	public void EquipWeapon(RemoteWeaponAnimations remoteWeaponAnimations, string weaponId = "")
	{
		if (remoteWeaponAnimations == null)
		{
			remoteWeaponAnimations = GetComponent<RemoteWeaponAnimations>();
		}
		weaponAnims = remoteWeaponAnimations;

		AddClipsFromWeaponState(remoteWeaponAnimations.standState);
		AddClipsFromWeaponState(remoteWeaponAnimations.idleState);
		AddClipsFromWeaponState(remoteWeaponAnimations.runState);
		AddClipsFromWeaponState(remoteWeaponAnimations.crouchState);
		AddClipsFromWeaponState(remoteWeaponAnimations.sprintState);
		AddClipsFromWeaponState(remoteWeaponAnimations.fireState);
		AddClipsFromWeaponState(remoteWeaponAnimations.reloadState);
		AddClipsFromWeaponState(remoteWeaponAnimations.aimState);
		AddClipsFromWeaponState(remoteWeaponAnimations.jumpState);

		AnimatePlayerAction(currStateFlags, lookDirection, velocityDirection);	// Recalculate animation state.

		if (weaponId != string.Empty)
		{
			currWeaponId = weaponId;
			if( !canFireAgainAtDictionary.ContainsKey( currWeaponId ) )
			{
				canFireAgainAt = Time.time;
			}
		}
	}
	/// <summary>
	/// Removes the weapon's clips, but keeps any that the prefab had at Awake so shared base clips
	/// survive.
	/// </summary>
	public void UnequipWeapon(RemoteWeaponAnimations remoteWeaponAnimations)
	{
		if (remoteWeaponAnimations == null)
		{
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
	/// Restores a fresh animated state: clips stopped, the pwn clip removed, death tracking
	/// cleared, and the ragdoll turned off. isShuffling is cleared before AnimatePlayerAction(0),
	/// so empty flags pick the stand upper state and the idle lower clip.
	/// </summary>
	public void Reset()
	{
		anim.Stop();
		isShuffling = false;

		IsPwning = false;
		// Remove last pwn animation clip
		if (currentPwnAnimationState != null && anim[ currentPwnAnimationState.clip.name ] != null)
		{
			anim.RemoveClip(currentPwnAnimationState.clip.name);
		}

		currentDeathAnimationState = null;
		currentPwnAnimationState = null;

		AnimatePlayerAction( 0 );
		rigidBodyAngularVelocities = null;
		rigidBodyPositions = null;

		localBotPlayer.EnableRagdoll(false);

		DisableCullingTemporarily();
	}
	/// <summary>
	/// Switches every child Rigidbody between physics-driven and kinematic, and turns the Animation
	/// component and colliders off or on to match. On enable, the sampled bone velocities are
	/// applied by index, only when the arrays are long enough. On disable, GoRagdollAt is set to
	/// -1, which stops FixedUpdate's sampling.
	/// </summary>
	public void EnableRagdoll(bool enable)
	{
		IsRagdoll = enable;
		EnableBoneColliders(IsRagdoll);

		SetLayerOfChildren(ragdollLayer);

		currentDeathAnimationState = null;

		if (IsRagdoll)
		{
			anim.enabled = false;
			int i = 0;
			Rigidbody[] rigidBodies = localBotPlayer.GetComponentsInChildren<Rigidbody>(true);
			foreach (Rigidbody rb in rigidBodies)
			{
				rb.isKinematic = false;
				rb.useGravity = true;
				rb.gameObject.layer = ragdollLayer;

				// enable collider
				if (rb.GetComponent<Collider>() != null)
				{
					rb.GetComponent<Collider>().enabled = true;
				}

				if (rigidBodyPositions != null && rigidBodyPositions.Length > i)
				{
					rb.velocity = rigidBodyVelocities[i];
					rb.angularVelocity = rigidBodyAngularVelocities[i];
				}
				i++;
			}

		}
		else
		{ 	// animated mode
			GoRagdollAt = -1;
			
			anim.enabled = true;
			Rigidbody[] rigidBodies = localBotPlayer.GetComponentsInChildren<Rigidbody>(true);
			foreach (Rigidbody rb in rigidBodies)
			{
				rb.isKinematic = true;
				rb.useGravity = false;
				
				// disable collider
				if (rb.GetComponent<Collider>() != null)
				{
					rb.GetComponent<Collider>().enabled = false;
				}
			}
		}
	}

	public void SetLayerOfChildren(int layer)
	{
		foreach (RagdollBodyPart bodyPart in RagdollBodyParts)
		{
			bodyPart.gameObject.layer = layer;
		}
	}
	
	/// <summary>
	/// Finds the first stored custom death that lists the killing weapon id and plays its clip. The
	/// ragdoll takes over after 0.8 s, plus the clip's playing time (length/speed), plus the extra
	/// wait. A 3 s clip at speed 1.5 with 0.5 s extra hands over after 3.3 s. Returns false when no
	/// entry matches.
	/// </summary>
	public bool CheckCustomDeath(string killedByWeaponId)
	{
		isDoingCustomDeath = false;

		if (storedCustomDeaths == null)
		{
			return false;
		}

		for (int i = 0; i < storedCustomDeaths.Length; i++)
		{ 
			for (int j = 0; j < storedCustomDeaths[i].weaponIds.Length; j++)
			{ 	// weapon matches, so we just play the stored animation
				if (storedCustomDeaths[i].weaponIds[j] == killedByWeaponId)
				{
					IsPwning = false;
					currentDeathAnimationState = anim[storedCustomDeaths[i].clipName];
					
					float waitPeriod = 0.8f;
					GoRagdollAt = Time.time + waitPeriod + (currentDeathAnimationState.length / currentDeathAnimationState.speed) + storedCustomDeaths[i].extraWaitTime;
					isDoingCustomDeath = true;
					UpdateAnimationCulling();
					anim.CrossFade(currentDeathAnimationState.name, 0.1f, PlayMode.StopAll);
					
					// script
					PlayCustomDeathFeedback(storedCustomDeaths[i].clipName, waitPeriod + storedCustomDeaths[i].extraWaitTime);
					return true;
				}
			}
		}

		// fail state, so just return false
		return false;
	}

	/// <summary>
	/// Triggers every feedback object tagged with the clip name, not just the first one found.
	/// </summary>
	void PlayCustomDeathFeedback(string clipName, float feedbackDuration)
	{
		if (feedbackScripts == null)
		{
			return;
		}

		for (int j = 0; j < feedbackScripts.Count; j++)
		{
			if (feedbackScripts[j].ClipName == clipName)
			{
				feedbackScripts[j].PlayFeedback(feedbackDuration);
			}
		}
		
	}

	/// <summary>
	/// Relies on each tagged bone having a Collider. The RagdollBodyPart component itself is turned
	/// on and off along with it.
	/// </summary>
	private void EnableBoneColliders(bool en)
	{
		foreach (RagdollBodyPart bodyPart in RagdollBodyParts)
		{
			bodyPart.GetComponent<Collider>().enabled = en;
			bodyPart.enabled = en;
		}
	}
    
	/// <summary>
	/// Each weapon state is registered only once. animStatesToRemove records it so OnDestroy can
	/// remove its clips. The main clip goes on layer 2 and loops. The additive clip goes on layer
	/// 1, limited to the upper mixing bone. The look clip is clamped and nearly frozen so Update
	/// can set its time by hand.
	/// </summary>
	void AddClipsFromWeaponState(RemoteWeaponAnimations.WeaponAnimationState weaponState)
	{
		if( animStatesToRemove.Contains( weaponState ) )
		{
			return;
		}
		animStatesToRemove.Add( weaponState );
		if (weaponState.upperClip != null)
		{
			if (anim.GetClip(weaponState.upperClip.name) == null)
			{
				anim.AddClip(weaponState.upperClip, weaponState.upperClip.name);
			}

			AnimationState state = anim[ weaponState.upperClip.name ];
			state.layer = 2;
			state.blendMode = AnimationBlendMode.Blend;
			state.wrapMode = WrapMode.Loop;
		}
		if (weaponState.upperAdditiveClip != null)
		{
			if (anim.GetClip(weaponState.upperAdditiveClip.name) == null)
			{
				anim.AddClip(weaponState.upperAdditiveClip, weaponState.upperAdditiveClip.name);
			}

			AnimationState state = anim[ weaponState.upperAdditiveClip.name ];
			state.layer = 1;
			state.blendMode = AnimationBlendMode.Additive;
			state.wrapMode = WrapMode.Loop;
			state.AddMixingTransform(upperMixingTransform);
		}
		if (weaponState.upperLookClip != null)
		{
			if (anim.GetClip(weaponState.upperLookClip.name) == null)
			{
				anim.AddClip(weaponState.upperLookClip, weaponState.upperLookClip.name);
			}

			AnimationState state = anim[ weaponState.upperLookClip.name ];
			state.layer = 2;
			state.blendMode = AnimationBlendMode.Blend;
			state.wrapMode = WrapMode.ClampForever;
			state.speed = 0.001f;
		}
	}

	/// <summary>
	/// Unregisters the state first, so a later AddClipsFromWeaponState will add and configure its
	/// clips again.
	/// </summary>
	void RemoveClipsFromWeaponState(RemoteWeaponAnimations.WeaponAnimationState weaponState)
	{
		animStatesToRemove.Remove( weaponState );
		if (weaponState.upperClip != null && anim.GetClip(weaponState.upperClip.name) != null && !StartingAnimations.Contains(weaponState.upperClip.name))
		{
			anim.RemoveClip(weaponState.upperClip.name);
		}
		if (weaponState.upperAdditiveClip != null && anim.GetClip(weaponState.upperAdditiveClip.name) != null && !StartingAnimations.Contains(weaponState.upperAdditiveClip.name))
		{
			anim.RemoveClip(weaponState.upperAdditiveClip.name);
		}
		if (weaponState.upperLookClip != null && anim.GetClip(weaponState.upperLookClip.name) != null && !StartingAnimations.Contains(weaponState.upperLookClip.name))
		{
			anim.RemoveClip(weaponState.upperLookClip.name);
		}
	}
	
	/// <summary>
	/// Removes every clip still registered, without the starting-clip exclusion used by
	/// RemoveClipsFromWeaponState.
	/// </summary>
	void OnDestroy()
	{
		if (anim != null)
		{
			foreach (RemoteWeaponAnimations.WeaponAnimationState weaponState in animStatesToRemove)
			{
				if (weaponState.upperClip != null && anim.GetClip(weaponState.upperClip.name) != null)
				{
					anim.RemoveClip(weaponState.upperClip.name);
				}
				if (weaponState.upperAdditiveClip != null && anim.GetClip(weaponState.upperAdditiveClip.name) != null)
				{
					anim.RemoveClip(weaponState.upperAdditiveClip.name);
				}
				if (weaponState.upperLookClip != null && anim.GetClip(weaponState.upperLookClip.name) != null)
				{
					anim.RemoveClip(weaponState.upperLookClip.name);
				}
			}
		}
		animStatesToRemove.Clear();
	}
    
	/// <summary>
	/// Records the state for Update's look and additive blending. The main clip cross-fades with
	/// StopAll, which also fades out the lower-body clips. Callers must therefore start the grenade
	/// and lower-body clips afterwards. Clips missing from the component are skipped.
	/// </summary>
	private void PlayUpperAnim(RemoteWeaponAnimations.WeaponAnimationState weaponAnimState, float speedModification)
	{
		currentUpperState = weaponAnimState;

		if (weaponAnimState.upperClip != null && anim.GetClip(weaponAnimState.upperClip.name) != null)
		{
			anim.CrossFade(weaponAnimState.upperClip.name, weaponAnimState.crossFade, PlayMode.StopAll);
			anim[weaponAnimState.upperClip.name].speed = speedModification;
		}
		if (weaponAnimState.upperAdditiveClip != null && anim.GetClip(weaponAnimState.upperAdditiveClip.name) != null)
		{
			anim.CrossFade(weaponAnimState.upperAdditiveClip.name, weaponAnimState.crossFade);
			anim[weaponAnimState.upperAdditiveClip.name].speed = speedModification;
		}
		if (weaponAnimState.upperLookClip != null && anim.GetClip(weaponAnimState.upperLookClip.name) != null)
		{
			anim.CrossFade(weaponAnimState.upperLookClip.name, weaponAnimState.crossFade);
		}
	}

	/// <summary>
	/// An object whose name contains "Weapon" is skipped along with its whole subtree.
	/// </summary>
	private void RecursivelySetLayerOfChildren(GameObject obj, int layer)
	{
		if (obj.name.Contains("Weapon"))
		{
			return;
		}

		obj.layer = layer;

		for (int i = 0; i < obj.transform.childCount; i++)
		{
			RecursivelySetLayerOfChildren(obj.transform.GetChild(i).gameObject, layer);
		}
	}

	#region UTILITY
	/// <summary>
	/// Yaw of each vector from its x and z parts, with the difference wrapped into -180..180. From
	/// forward (0,0,1) to right (1,0,0), the result is 90. Positive values turn right when seen
	/// from above.
	/// </summary>
	private float HorizAngleBetween(Vector3 v1, Vector3 v2)
	{
		float angleV1 = Mathf.Atan2(v1.x, v1.z) * Mathf.Rad2Deg;
		float angleV2 = Mathf.Atan2(v2.x, v2.z) * Mathf.Rad2Deg;
		return Mathf.DeltaAngle(angleV1, angleV2);
	}
	/// <summary>
	/// The amount is in radians, and the y part is dropped. A zero-length result becomes forward.
	/// </summary>
	private Vector3 RotateVector(Vector3 vector, float amount)
	{
		float cosAmount = Mathf.Cos(amount);
		float sinAmount = Mathf.Sin(amount);
		Vector3 temp = new Vector3(vector.x, 0, vector.z);
		float rotatedX = temp.x * cosAmount - temp.z * sinAmount;
		temp.z = temp.x * sinAmount + temp.z * cosAmount;
		temp.x = rotatedX;
		if (temp == Vector3.zero)
		{
			temp = Vector3.forward;
		}
		return temp;
	}
	/// <summary>
	/// Applies a single 360-degree wrap, so only inputs between -540 and 540 end up in -180..180.
	/// For example, 200 becomes -160.
	/// </summary>
	private float ClampAngle(float angle)
	{
		if (angle < -180) angle += 360;
		else if (angle > 180) angle -= 360;
		return angle;
	}

	/// <summary>
	/// Draws the names of enabled states down the right edge of the screen. It uses GUI.Label, so
	/// it must be called from OnGUI.
	/// </summary>
	public void PrintAnimations()
	{
		int labelStartX = 200;
		int labelHeight = 20;
		int labelY = 20;
		GUI.Label(new Rect(Screen.width - labelStartX, labelY, 200, 20), string.Format("{0}'s Anim:", localBotPlayer.AccountName));
		labelY += labelHeight;

		foreach (AnimationState animState in anim)
		{
			if (animState.enabled)
			{
				GUI.Label(new Rect(Screen.width - labelStartX, labelY, 200, 20), animState.name);
				labelY += labelHeight;
			}
		}
	}
	#endregion UTILITY

	/// <summary>
	/// Every call sets AlwaysAnimate, whatever the pwn or death state.
	/// </summary>
	private void UpdateAnimationCulling()
	{ 
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
	}

	/// <summary>
	/// Forces animation on and allows three LateUpdate ticks for the countdown.
	/// </summary>
	public void DisableCullingTemporarily()
	{
		// util duration is touchy. Besides shooting issues, it also visually backslides a few frames. This is capped off right at that sweet spot
		ticksOfDisabledCulling = 3;
		// turn off culling
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
	}
}
