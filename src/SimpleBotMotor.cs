#region Using

using System.Collections.Generic;
using ZALDATEC;
using UnityEngine;

#endregion

/// <summary>
/// Simple character motor for the bots.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public partial class SimpleBotMotor : MonoBehaviour
{
  public float CurrentSlowdownMultiplier { get; private set; }

  public float CurrentSlowdownSeconds { get; private set; }

  public CharacterController GetCharacterController
  {
    get => controller;
  }

  private partial class CapsuleInfo
  {
  }

  #region Public methods

  public void DoImpactSlowdown( float slowdownMultiplier, float slowdownSeconds )
  {
    // A new slowdown is accepted only when none is running and it slows (a multiplier below 1).
    // A hit that lands during an active slowdown is dropped, not stacked or extended.
    if( CurrentSlowdownSeconds <= 0 && slowdownMultiplier < 1f )
    {
      CurrentSlowdownMultiplier = slowdownMultiplier;
      CurrentSlowdownSeconds = slowdownSeconds;
    }
  }

  public bool IsSprinting
  {
    get { return isSprinting; }
    set
    {
      bool wasSprinting = isSprinting;
      isSprinting = value;

      if( !wasSprinting && isSprinting && isAirborn )
      {
        isSprinting = false;
      }
    }
  }

  public bool IsJumping
  {
    get { return isJumping; }
    set
    {
      if( value )
      {
        if( !IsAirborn && !IsJumping && !IsSliding )
        {
          if( isCrouching && IsCollisionBlockingAbove() )
            return;

          isJumping = true;

          float gravity = localBotPlayer.Settings_Cached.Gravity;
          float jumpHeight = localBotPlayer.Settings_Cached.JumpStrength;
          groundNormal = Vector3.zero;
          // Velocity here is a displacement per fixed step, because it is passed straight to Move.
          // For example, gravity 20 and JumpStrength 50 give 20 * (50 / 100) = 10 upward on the
          // first step.
          jumpVelocity = gravity * (jumpHeight / 100.0f);
          velocity.y = jumpVelocity;

          if( localBotPlayer != null && localBotPlayer.EquippedWeapon != null )
          {
            localBotPlayer.EquippedWeapon.WeaponScript.Reticle.PerformAction( CrosshairAction.Jump );
          }

          // Inherit the platform's velocity when we start jumping as well
          if( localBotPlayer.FixedUpdatesSinceLastMovingPlatformUpdate < 2 )
          {
            velocity += localBotPlayer.MovingPlatformVelocity;
          }


          // This keeps the take-off input as the air-control reference. A zero input keeps the
          // previous lastVelocity, so the jump does not lose momentum.
          Vector3 v = GetInputVelocity();
          if( v != Vector3.zero )
          {
            lastVelocity = v;
          }

          if( AiSceneManager.Instance != null )
            AiSceneManager.Instance.OnGlobalThreatEvent( WorldEventType.Jumping, ThreatType.Enemy, bot, bot.gameRoundObjectIndex, transform.position );

          // Airborne is set here directly, because the ground normal was cleared above and the
          // next read must not see a ground state.
          isAirborn = true;
        }
      }
      else
      {
        // Indicate that the jump was released before touching the ground
        if( !IsAirborn && isJumping )
        {
          isJumping = false;
        }
      }
    }
  }

  public bool IsAirborn
  {
    get
    {
      // A zero ground normal means the last Move reported no ground contact.
      if( groundNormal == Vector3.zero )
      {
        if( !isAirborn )
        {
          // Whenever we transition to the airborn state, clear velocity in the Y component
          if( velocity.y < 0.0f )
          {
            velocity.y = (lastVelocity.y * 0.25f);
            isJumping = true;
          }

          lastTimeOnGround = Time.time;
        }
        isAirborn = true;
      }
      else
      {
        // Add a bit of delay so small displacement isn't counted as leaving the ground
        // This is because without this delay, after going over a slight slope, airborn will be set to true when the contact normal is updated again
        if( isAirborn && Time.time - lastTimeOnGround > 0.25f && !localBotPlayer.IsDead && !bot.NavMeshAgent.isOnOffMeshLink )
        {
          isJumping = false;
          bot.MovedByTransform = null;
        }
        isAirborn = false;
      }

      return isAirborn;
    }
  }

  public bool IsMoving
  {
    get
    {
      Vector3 v = velocity;
      v.y = 0.0f;
      if( v.magnitude > 0.01f )
      {
        return true;
      }
      return false;
    }
  }

  public bool IsSliding
  {
    get
    {
      if( !IsAirborn )
      {
        // This is the angle between up and the ground normal in degrees: a flat floor gives 0 and
        // a wall gives 90. Reading IsAirborn first also refreshes the airborne state as a side
        // effect.
        degreesOfSlope = Mathf.Acos( Vector3.Dot( transform.up, groundNormal ) ) * 180 / Mathf.PI;
        if( Mathf.Abs( degreesOfSlope ) > SlipperySlopeDegrees )
        {
          isSliding = true;
        }
        else
        {
          isSliding = false;
        }
      }
      else
      {
        isSliding = false;
      }

      return isSliding;
    }
  }

  void GetCapsuleTopAndBottom( CapsuleInfo capsuleInfo,
                               out Vector3 top,
                               out Vector3 bottom )
  {
    Vector3 playerPosition = transform.position;
    Vector3 playerWorldCenter = capsuleInfo.Center + playerPosition;

    //  The distance from the center of the Capsule to its end, excluding the sphere cap at the end
    float distanceFromCenterToEndThatIsntSphere = capsuleInfo.Height * 0.5f - controller.radius;
    top = playerWorldCenter + Vector3.up * distanceFromCenterToEndThatIsntSphere;
    bottom = playerWorldCenter + Vector3.down * distanceFromCenterToEndThatIsntSphere;

  }

  /// <summary>
  /// Checks if there is a collider in the area we would take up standing.
  /// </summary>
  bool IsCollisionBlockingAbove()
  {
    float radius = controller.radius;


    Vector3 top;
    Vector3 bottom;

    // The standing capsule is tested even while crouched, because the question is whether standing
    // up would fit.
    GetCapsuleTopAndBottom( standingCapsule, out top, out bottom );


    return Physics.CheckCapsule( bottom, top, radius, layerMask );

  }

  public bool IsCrouching
  {
    set
    {
      bool wasCrouching = IsCrouching;
      // Crouching cannot start while airborne, and any airborne write clears the request.
      isCrouching = value && !IsAirborn;

      if( wasCrouching && !isCrouching )
      {
        // If we are transitioning from crouching to standing up, check if we are ok standing up
        isCrouchedByCollision = IsCollisionBlockingAbove();

        if( !isCrouchedByCollision )
        {
          controller.height = standingCapsule.Height;
          controller.center = standingCapsule.Center;
        }
      }
      else if( !wasCrouching && isCrouching )
      {
        controller.height = crouchingCapsule.Height;
        controller.center = crouchingCapsule.Center;
      }

      if( wasCrouching != isCrouching )
      {
        // Resizing the controller can re-enable contacts, so the spectator-collider ignores are
        // reapplied on every change.
        FixCollision();
      }
    }

    get
    {
      return isCrouching || isCrouchedByCollision;
    }
  }
  #endregion

  #region Helper methods

  void FixCollision()
  {
    if( !controller.GetComponent<Collider>().enabled ||
        !controller.gameObject.activeSelf )
      return;

    // Only colliders that are active and enabled at this moment are ignored. Ones enabled later
    // are picked up on the next FixCollision.
    foreach( TwitchColliderData c in spectatorCameraCollision )
    {
      if( c.gameObject.activeSelf && c.GetComponent<Collider>() != null && c.GetComponent<Collider>().enabled )
      {
        Physics.IgnoreCollision( controller, c.GetComponent<Collider>() );
        Physics.IgnoreCollision( GetComponent<CapsuleCollider>(), c.GetComponent<Collider>() );
      }

    }

  }

  public Vector3 Velocity
  {
    get => velocity;
  }

  #endregion

  #region Unity methods

  public void Awake()
  {
    controller = GetComponent<CharacterController>();
    localBotPlayer = base.gameObject.GetComponentInChildren<LocalBotPlayer>();
    bot = GetComponent<AiBot>();

    CurrentStamina = 0;
    velocity = Vector3.zero;

    List<TwitchColliderData> spectatorCameraColliders = new List<TwitchColliderData>();
    // The scene is scanned once in Awake, so spectator colliders spawned afterwards are not in
    // this list.
    UnityEngine.Object[] capsuleColliders = FindObjectsOfType( typeof( TwitchColliderData ) );
    foreach( var c in capsuleColliders )
    {
      if( ((TwitchColliderData)c).BlocksSpectator )
      {
        spectatorCameraColliders.Add( (TwitchColliderData)c );
      }
    }

    spectatorCameraCollision = spectatorCameraColliders.ToArray();

    FixCollision();
  }

  public void FixedUpdate()
  {
    // dont do updates when in pwning mode
    if( localBotPlayer.PlayerState == PlayerStates.Dead || localBotPlayer.PlayerState == PlayerStates.Pwning )
    {
      return;
    }

    // This counter is reset elsewhere when a platform moves the bot. The jump code uses it to tell
    // whether the platform velocity is fresh.
    localBotPlayer.FixedUpdatesSinceLastMovingPlatformUpdate++;

    Vector3 hVelocity = GetInputVelocity();

    // Apply gravity
    float gravity = localBotPlayer.Settings_Cached.Gravity;
    // Gravity is scaled by the step length because velocity is stored per step, not per second.
    velocity.y -= gravity * Time.fixedDeltaTime;

    // Apply max fall speed
    float maxFallSpeed = localBotPlayer.Settings_Cached.MaxFallSpeed;
    // The clamp is on the whole vector, not only on y. For example, MaxFallSpeed 50 at a 0.02 s
    // step limits the total displacement to 1 per step while falling.
    if( velocity.y < 0 && velocity.magnitude > maxFallSpeed * Time.fixedDeltaTime )
    {
      velocity.Normalize();
      velocity *= maxFallSpeed * Time.fixedDeltaTime;
    }

    // No contacts on the last Move means no ground, and this is what drives IsAirborn.
    if( collisionFlags == CollisionFlags.None )
    {
      groundNormal = Vector3.zero;
    }

    // Try to create velocity to move the character
    if( !IsSliding )
    {
      // We're not sliding on a slope, so we are free to apply input velocity

      velocity.x = 0;
      velocity.z = 0;

      if( IsAirborn )
      {
        // Get the air control multiplier
        float airControlFactor = localBotPlayer.Settings_Cached.AirControlFactor;

        // Project the lastup velocity onto the current transform axis, giving us actual vectors we can apply
        float dotForward = Vector3.Dot( hVelocity, transform.forward );
        float dotRight = Vector3.Dot( hVelocity, transform.right );

        Vector3 v = Vector3.zero;
        Vector3 forward = transform.forward * dotForward;
        Vector3 right = transform.right * dotRight;
        v += forward;
        v += right;

        // HACK: This is basically a hack for a weird scenario where we end up in our jump velocity lerp with a lastVelocity of zero
        if( lastVelocity.magnitude < 0.0001f && v != Vector3.zero )
        {
          lastVelocity = v * airControlFactor;
        }

        // An airControlFactor of 0 keeps the take-off motion and 1 uses the current input fully.
        velocity.x += Mathf.Lerp( lastVelocity.x, v.x, airControlFactor );
        velocity.z += Mathf.Lerp( lastVelocity.z, v.z, airControlFactor );

        if( velocity.y < 0 && localBotPlayer != null && localBotPlayer.EquippedWeapon != null )
        {
          localBotPlayer.EquippedWeapon.WeaponScript.Reticle.PerformAction( CrosshairAction.Decend );
        }
      }
      else
      {
        // No tweaking needed, just apply input velocity directly
        velocity.x = hVelocity.x;
        velocity.z = hVelocity.z;
      }

      // Cast a ray in front of us to find out approx. what the foward normal is, and what the difference between the 
      // forward and up normal is
      //
      //  //forward normal                    /        / 
      //  //up normal                      |/         /
      //            n2      n1 (up normal) |         / __ n2 (normal when casting up)
      // dot product < threshold ==>        |  ==>   | | n1 (forward normal from casting forward)
      //                             objects that are angled, like terrain     boxes above you


      Vector3 bottomUpRayOrigin = transform.position + inputMoveDirection * 0.4f;
      // Each probe starts 1 unit above a point 0.4 or 0.8 ahead in the move direction and casts
      // down onto the ground ahead.
      Vector3 bottomRayCastToLocation = bottomUpRayOrigin + new Vector3( 0.0f, 1.0f, 0.0f );

      Vector3 topDownRayOrigin = transform.position + inputMoveDirection * 0.8f;
      Vector3 topRayCastToLocation = topDownRayOrigin + new Vector3( 0.0f, 1.0f, 0.0f );

      // Do this every frame since someone might change the leftup values mid-game to test stuff
      RaycastHit hit;
      RaycastHit hitForward;

      float degreesOfSlopeForward = 0;
      bool noHitForward = false;

      // The mask is rebuilt here each step, and IsCollisionBlockingAbove reuses it.
      layerMask = LayerMask.GetMask( new string[] { "Default" } );

      if( Physics.Raycast( topRayCastToLocation, topDownRayOrigin - topRayCastToLocation, out hitForward, 5.0f, layerMask ) )
      {
        degreesOfSlopeForward = Mathf.Acos( Vector3.Dot( transform.up, hitForward.normal ) ) * 180 / Mathf.PI;
      }
      else
      {
        noHitForward = true;
      }

      if( Physics.Raycast( bottomRayCastToLocation, bottomUpRayOrigin - bottomRayCastToLocation, out hit, 5.0f, layerMask ) )
      {
        Vector3 upHitPoint = hit.point;
        Vector3 upHitNormal = hit.normal;

        raycastDegreesOfSlope = Mathf.Acos( Vector3.Dot( transform.up, upHitNormal ) ) * 180 / Mathf.PI;
        // The surface ahead is steeper than walkable and above the feet. If the farther probe is
        // also steep or finds nothing, only the motion along the slope's horizontal edge is kept,
        // so the bot slides along it instead of climbing.
        if( !IsAirborn && raycastDegreesOfSlope > SlipperySlopeDegrees )
        {
          if( upHitPoint.y > transform.position.y )
          {
            if( degreesOfSlopeForward > SlipperySlopeDegrees || noHitForward )
            {
              Vector3 sideways = Vector3.Cross( transform.up, upHitNormal ).normalized;
              float forwardMag = Vector3.Dot( velocity, sideways );
              Vector3 finalFowardVelocity = sideways * forwardMag;

              velocity.x = finalFowardVelocity.x;
              velocity.z = finalFowardVelocity.z;
            }
          }
        }
      }
    }
    else
    {
      // Handle sliding
      float runSpeed = Twitch.GlobalGameData.Data.GameSettings.Player.RunSpeed;
      float yVelocity = velocity.y;
      Vector3 initVelocity = new Vector3( 0, yVelocity, 0 );

      // Gravity will be pushing us straight "down", so because of that, remove the velocity that normal will be handling anyway
      float gDot = Vector3.Dot( initVelocity, groundNormal );
      Vector3 gravProj = lastGroundNormal * gDot;
      slideVelocity = initVelocity - gravProj;

      // Find the (3d) vector that points down the slope
      slideVelocity = slideVelocity.normalized * gravity * Time.fixedDeltaTime;
      Vector3 normalizedHit = slideVelocity.normalized;
      Vector3 cross = Vector3.Cross( normalizedHit, transform.up );

      // dot input forward movement and forward on Y plane (arrow-up direction)
      float dotY = Vector3.Dot( inputMoveDirection * runSpeed * Time.fixedDeltaTime, cross );
      float dotX = Vector3.Dot( inputMoveDirection * runSpeed * Time.fixedDeltaTime, normalizedHit );
      // Do not allow for move on same normal as unclimbable surface to go against normal of the surface
      dotX = Mathf.Max( 0.0f, dotX );
      Vector3 extraSpeedOnPlane = cross * dotY + normalizedHit * dotX;

      // if extraSpeedOnNormal.y < 0 means we are going up that is to say we have 100% added speed
      if( Mathf.Abs( dotY ) > runSpeed * Time.fixedDeltaTime * 0.1 )
      {
        extraSpeedOnPlane = extraSpeedOnPlane.normalized * runSpeed * Time.fixedDeltaTime;
      }

      // The slide never lifts the bot.
      if( slideVelocity.y > 0 )
        slideVelocity.y = 0;

      velocity += slideVelocity;

      // Each axis takes the input push only when it is larger than the slide on that axis.
      if( Mathf.Abs( velocity.x ) < Mathf.Abs( extraSpeedOnPlane.x ) )
        velocity.x = extraSpeedOnPlane.x;

      if( Mathf.Abs( velocity.z ) < Mathf.Abs( extraSpeedOnPlane.z ) )
        velocity.z = extraSpeedOnPlane.z;
    }

    Vector3 preMove = transform.position;
    // OnControllerColliderHit fires inside Move. This flag makes the callback ignore hits from the
    // wall-push move, so that move cannot feed itself.
    isSecondaryMove = false;

    if( controller.enabled )
    {
      collisionFlags = controller.Move( velocity );
    }

    //THIS IS HOW COLLISION WITH WALLS WAS FIXED, MAYBE WORTH FIGURING OUT WE HIT SOMETHING
    if( sidewaysCollisionVelocity != Vector3.zero )
    {
      isSecondaryMove = true;
      // This applies the sideways push that OnControllerColliderHit built during the main Move,
      // then clears it.
      controller.Move( sidewaysCollisionVelocity );
      sidewaysCollisionVelocity = Vector3.zero;
    }


    //last velocity only updates when moving, pressing W->move on -Z -> set last velocity, no movement move using last velocity
    //if no last velocity is no speed takes place

    if( groundNormal != Vector3.zero )
    {
      // lastVelocity becomes the actual displacement achieved, and only while grounded, so air
      // control starts from real take-off motion.
      lastVelocity = transform.position - preMove;
      lastGroundNormal = groundNormal;
    }

    // Handle stamina
    float sprintStaminaMin = localBotPlayer.Settings_Cached.StaminaRequiredToSprint;
    float staminaMax = localBotPlayer.Settings_Cached.StaminaMax;
    if( IsSprinting )
    {
      if( CurrentStamina > 0.0f )
      {
        float rate = localBotPlayer.Settings_Cached.StaminaUsageRate;
        CurrentStamina -= rate * Time.fixedDeltaTime;
      }
      else
      {
        // When stamina runs out, sprinting is switched off.
        IsSprinting = false;
      }
    }
    else
    {
      if( CurrentStamina < staminaMax )
      {
        float rate = localBotPlayer.Settings_Cached.StaminaRegenRate;
        CurrentStamina += rate * Time.fixedDeltaTime;
        // Regeneration is capped at StaminaMax.
        CurrentStamina = Mathf.Min( CurrentStamina, staminaMax );
      }
    }

    // Have velocity fall off overtime
    CurrentSlowdownSeconds -= Time.fixedDeltaTime;
    if( CurrentSlowdownSeconds < 0 )
    {
      CurrentSlowdownSeconds = 0;
    }

    bot.ClientTickUpdate();
  }

  void OnControllerColliderHit( ControllerColliderHit hit )
  {
    if( isSecondaryMove )
      return;

    // if we hit the ground...
    float worldRelativeHitHeight = hit.point.y - transform.position.y;
    // Contacts less than 0.5 above the pivot count as ground.
    bool hitGround = worldRelativeHitHeight < 0.5f;

    float gravity = localBotPlayer.Settings_Cached.Gravity;
    Vector3 normal = hit.normal;
    // Ground is accepted only from mostly upward-facing normals while moving down.
    if( hitGround && (normal.y > normal.x) && (normal.y > normal.z) && hit.moveDirection.y < 0.0f )
    {
      groundNormal = hit.normal;
    }
    else if( !hitGround )
    {
      // HACK: The height of our controller is the full height of the player, but we really only care about when
      // we hit a box when traveling upwards.
      if( hit.point.y > transform.position.y + 1.0f && velocity.y > gravity * Time.fixedDeltaTime )
      {
        if( hit.normal.y < 0.0f )
        {
          // While being Airborn, if we hit an overhanging surface, cancel all upward velocity imediatly
          if( hit.normal.y < -0.6f )
          {
            // Hit the bottom of something above us, so stop upward velocity
            velocity.y = 0.0f;
          }
        }
      }
    }

    // Build up the sideway velocity based on hits against things that we bounce against
    if( isAirborn )
    {
      // While airborne, every contact pushes the bot away horizontally by its normal scaled by the
      // step length.
      Vector3 hitNormal = hit.normal;
      hitNormal.y = 0.0f;
      sidewaysCollisionVelocity += hitNormal * Time.fixedDeltaTime;
    }

    // On near-vertical walls, the part of this step's motion that Move could not complete is
    // reflected, a quarter of it is kept, and it is made horizontal to ease the bot off the wall.
    if( Mathf.Abs( hit.normal.y ) < 0.1f )
    {
      float overrideMagnitude = velocity.magnitude - hit.moveLength;
      if( overrideMagnitude > 0.0f )
      {
        Vector3 reflectVelocity = Vector3.Reflect( velocity, hit.normal );
        sidewaysCollisionVelocity += reflectVelocity.normalized * overrideMagnitude * 0.25f;
        sidewaysCollisionVelocity.y = 0.0f;
      }
    }
  }

  Vector3 AdjustGroundVelocityToNormal( Vector3 hVelocity, Vector3 groundNormal )
  {
    // Two cross products turn the horizontal velocity into a direction along the ground plane
    // while keeping its length. A zero ground normal yields a zero vector, so input produces no
    // motion until a ground normal has been recorded.
    Vector3 sideways = Vector3.Cross( Vector3.up, hVelocity );
    return Vector3.Cross( sideways, groundNormal ).normalized * hVelocity.magnitude;
  }

  public void SetVelocity( Vector3 vel )
  {
    // Horizontal input is added and vertical input is replaced. Anything above one step of gravity
    // upward counts as a launch into the air.
    Vector3 speedDirectTransition = vel * Time.fixedDeltaTime;

    velocity.x += speedDirectTransition.x;
    velocity.y = speedDirectTransition.y;
    velocity.z += speedDirectTransition.z;
    lastVelocity = speedDirectTransition;

    float gravity = localBotPlayer.Settings_Cached.Gravity;
    if( velocity.y > gravity * Time.fixedDeltaTime )
    {
      isJumping = true;
      isAirborn = true;
      groundNormal = Vector3.zero;
    }
  }

  public void ClearVelocity()
  {
    velocity = Vector3.zero;
  }

  /// <summary>
  /// Gets the movement velocity due to player input.
  /// </summary>
  public Vector3 GetInputVelocity()
  {
    // SpeedMultiplier is applied here and multiplies with the other factors below.
    float runSpeed = localBotPlayer.Settings_Cached.RunSpeed * SpeedMultiplier;
    float strafeSpeed = localBotPlayer.Settings_Cached.StrafeSpeed * SpeedMultiplier;

    // Project input direction vector onto the players orientation vectors
    float dotForward = Vector3.Dot( inputMoveDirection, transform.forward );
    float dotRight = Vector3.Dot( inputMoveDirection, transform.right );

    float moveSpeedMultiplier = localBotPlayer.Settings.MoveSpeedMultiplier.GetValue();
    if( isSprinting )
      moveSpeedMultiplier *= localBotPlayer.Settings_Cached.SprintSpeedMultiplier;
    if( isCrouching )
      moveSpeedMultiplier *= localBotPlayer.Settings_Cached.CrouchSpeedMultiplier;

    // The slowdown multiplier only matters while its timer is above zero.
    if( CurrentSlowdownSeconds > 0 )
    {
      moveSpeedMultiplier *= CurrentSlowdownMultiplier;
    }

    // Actually build velocity vectors to move transform
    Vector3 forward = transform.forward * runSpeed * dotForward * moveSpeedMultiplier;
    Vector3 right = transform.right * strafeSpeed * dotRight * moveSpeedMultiplier;

    // Convert to meters-per-second
    Vector3 hVelocity = (forward + right) * Time.fixedDeltaTime;

    // Uses the last grounded normal, so the bot keeps following the slope it last stood on while
    // airborne.
    hVelocity = AdjustGroundVelocityToNormal( hVelocity, lastGroundNormal );

    return hVelocity;
  }

  #endregion

  public float CurrentStamina { get; private set; }

  public void ResetStamina()
  {
    // This reads the live setting, not Settings_Cached.
    CurrentStamina = localBotPlayer.Settings.StaminaMax.GetValue();
  }
}
