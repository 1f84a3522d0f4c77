/*
 * Drives one AI-controlled bot in a Unity scene. It turns what the bot hears, sees and is hit by
 * into threat records kept in a per-bot context, and the Apex utility AI reads that context
 * through GetContext to choose actions. Movement is split in two: the NavMeshAgent only plans a
 * path, SimpleBotMotor moves the transform, and Update copies the transform back into the agent
 * each frame. Awake builds the context and static item lists, and Start waits for every entity to
 * spawn before filling in enemy threats. OnDeath and Respawn turn the AI, agent and motor off and
 * on in a set order, while ClientTickUpdate pushes the bot's state to LocalBotPlayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Twitch;
using Twitch.DataContracts.GameServer;
using Apex.AI;
using Apex.AI.Components;


namespace ZALDATEC
{

    public partial class AiBot : MonoBehaviour, IAgent, IContextProvider, ILivingEntity, IEntity, IHealth
    {
        #region Interface IAgent

        public AgentType agentType => _agentType;

        public int id { get; set; }

        public int gameRoundObjectIndex { get; set; }

        /// <summary>
        /// The threat the bot is currently engaging. It is cleared in Update once the threat goes
        /// inactive, and in OnOtherEntityEvent when that enemy is killed.
        /// </summary>
        public AiGamePlay_ThreatData currentThreat
        {
            get
            {
                return _currentThreat;
            }
            // On every assignment, even one with the same value, attackTarget is rebuilt from the
            // threat's entity. Setting null therefore also clears attackTarget, and a threat that
            // only carries an event position gives a null attackTarget.
            set
            {
                if (_currentThreat != value)
                {
                    _currentThreat = value;
                }

                if (_currentThreat != null)
                {
                    attackTarget = _currentThreat.entity;
                }
                else
                {
                    attackTarget = null;
                }
            }
        }

        /// <summary>
        /// The entity to shoot at. It normally follows currentThreat through that property's setter
        /// rather than being set on its own.
        /// </summary>
        public ILivingEntity attackTarget
        {
            get
            {
                return _attackTarget;
            }
            set
            {
                if (_attackTarget != value)
                {
                    _attackTarget = value;
                }
            }
        }

        /// <summary>
        /// The location item the bot is heading for. OnReachedLocationItem clears it on arrival and
        /// moves it into previouslocationTarget.
        /// </summary>
        public IItem locationTarget
        {
            get
            {
                return _locationTarget;
            }
            set
            {
                if (_locationTarget != value)
                {
                    _locationTarget = value;
                }
            }
        }

        public IItem previouslocationTarget
        {
            get
            {
                return _previouslocationTarget;
            }
            set
            {
                _previouslocationTarget = value;
            }
        }

        public LocalBotPlayer BotPlayer
        {
            get
            {
                return _botPlayer;
            }
        }

        public NavMeshAgent NavMeshAgent
        {
            get
            {
                return _navMeshAgent;
            }
        }

        public SimpleBotMotor BotMotor
        {
            get
            {
                return _botMotor;
            }
        }

        /// <summary>
        /// When this is non-null, Update skips feeding NavMeshAgent steering into the motor. Update
        /// clears it again if the bot has not moved for a second while standing on the NavMesh.
        /// </summary>
        public Transform MovedByTransform
        {
            get
            {
                return _movedByTransform;
            }
            set
            {
                _movedByTransform = value;
            }
        }

        /// <summary>
        /// Each of these five indices is reserved in Awake from the scene manager's running
        /// counter, one per kind of event this bot can cause, so they never collide with each other
        /// or with the indices the counter hands out elsewhere.
        /// </summary>
        public int EventIndex_footSteps { get; private set; }

        public int EventIndex_fireWeapon { get; private set; }

        public int EventIndex_causedExplosion { get; private set; }

        public int EventIndex_causedBulletImpact { get; private set; }

        public int EventIndex_causedGrenadeImpact { get; private set; }

        /// <summary>
        /// Multiplied by Time.deltaTime as the lerp factor in Update. With 5 at 60 fps, each frame
        /// closes about 8% of the gap between current and desired facing.
        /// </summary>
        public float TurningSpeed { get; set; }

        public float MaximumViewDistance { get; set; }

        public float MaximumHearingDistance { get; set; }

        public float LowSoundHearingDistance { get; set; }

        public float Aggression { get; set; }

        public float Curiosity { get; set; }

        public float Anger { get; set; }

        public float PredictionAbility { get; set; }

        public float ClairvoyanceTime { get; set; }

        public float ClairvoyanceDistance { get; set; }

        public float ReactionTime { get; set; }

        public float MemoryTime { get; set; }

        public float LookAtMemoryTime { get; set; }

        /// <summary>
        /// Blend factor used in Firing between the best-guess and the actual target direction: 0
        /// aims at position_bestGuess, 1 aims at the real position, and 0.5 aims halfway between
        /// them.
        /// </summary>
        public float AimFocusInitial { get; set; }

        /// <summary>
        /// Upper bound in seconds on how long one Firing burst keeps weAreFiringOurWeapon set.
        /// </summary>
        public float WeaponBurstDuration { get; set; }

        public WeaponSlots WeaponPreference { get; set; }

        public float WeaponReloadThreshold { get; set; }

        /// <summary>
        /// When true and a threat exists, Update faces along the path's desired velocity instead of
        /// toward the threat.
        /// </summary>
        public bool UsePathDirection { get; set; }

        /// <summary>
        /// Target direction that CurrentFacingDirection is lerped toward each frame.
        /// ClientTickUpdate sends CurrentFacingDirection, not this one, as the look direction.
        /// </summary>
        public Vector3 DesiredFacingDirection { get; set; }

        public Vector3 CurrentFacingDirection { get; set; }

        /// <summary>
        /// Set in Update whenever the sampled displacement exceeds 0.1. The moved-by-transform
        /// stuck check compares it against Time.time.
        /// </summary>
        public float LastTimeWeMoved { get; set; }

        public AiRayTest CloseQuarterRayTest
        {
            get
            {
                return closeQuarterRayTest;
            }
        }

        /// <summary>
        /// Turns the agent's desired velocity into motor input by dividing by the agent's speed.
        /// With speed 4 and a desired velocity of (4,0,0) the input is (1,0,0), and half speed
        /// gives (0.5,0,0). The velocity and deltaTime arguments do not enter the result.
        /// </summary>
        private void Move(Vector3 velocity, float deltaTime)
        {
            float scale = 1.0f / _navMeshAgent.speed;

            _botMotor.inputMoveDirection = _navMeshAgent.desiredVelocity * scale;
        }

        #endregion Interface IAgent





        #region Interface ILivingEntity

        /// <summary>
        /// Explicit interface implementation, so IEntity callers reach the MonoBehaviour's own
        /// GameObject.
        /// </summary>
        GameObject IEntity.gameObject => gameObject;

        public EntityType entityType => EntityType.Agent;

        /// <summary>
        /// Reads and writes the transform directly. Because the NavMeshAgent has updatePosition
        /// off, writing here does not move the agent until Update copies the transform into
        /// nextPosition.
        /// </summary>
        public Vector3 position
        {
            get
            {
                return this.transform.position;
            }
            set
            {
                this.transform.position = value;
            }
        }

        /// <summary>
        /// Raised with Killed in OnDeath and with Respawned at the end of Respawn. Other bots
        /// subscribe through AddThreatToContext.
        /// </summary>
        public event EntityEvent entityEvent;

        /// <summary>
        /// Ends the bot's life. It marks the bot dead, sends the pwned flag, clears every target,
        /// and shuts down the AI, the offset check coroutine and the NavMeshAgent before notifying
        /// subscribers. With respawn true, a Respawn coroutine brings the bot back after 5.1
        /// seconds. With false, the bot is unregistered from the scene and, in TD AI sessions,
        /// reported to the spawner.
        /// </summary>
        public void OnDeath(bool respawn = true)
        {
            IsDead = true;

            // The pwned state is sent straight away rather than waiting for the next
            // ClientTickUpdate.
            UpdateLocalBotState updateFlags = new UpdateLocalBotState();
            updateFlags.Flags = PlayerFlags.PwnedState;
            _botPlayer.ProcessUpdateRemotePlayerState(updateFlags);

            currentThreat = null;
            locationTarget = null;
            previouslocationTarget = null;

            // The utility AI is disabled before navigation is torn down, so it cannot issue MoveTo
            // calls against an agent that is about to be disabled.
            _playerAI.enabled = false;

            if (checkAgentOffset != null)
            {
                StopCoroutine(checkAgentOffset);
                checkAgentOffset = null;
            }

            // SetDestination and ResetPath are only valid on an enabled agent placed on the
            // NavMesh, so the path is cleared only in that case. The agent is disabled either way.
            if (_navMeshAgent.enabled && _navMeshAgent.isOnNavMesh)
            {
                _navMeshAgent.isStopped = true;
                _navMeshAgent.SetDestination(position);
                _navMeshAgent.ResetPath();
            }

            _navMeshAgent.enabled = false;

            // Disabling this component stops Update until Respawn re-enables it. The coroutine
            // started below still runs, because coroutines keep running on a disabled
            // MonoBehaviour.
            this.enabled = false;

            // notify subscribers:
            if (entityEvent != null)
            {
                entityEvent.Invoke(this, EntityEventType.Killed);
            }

            if (respawn)
            {
                // Motor flags are cleared after the coroutine is queued so the bot does not come
                // back still jumping, crouching or sprinting.
                StartCoroutine(Respawn(5.1f));

                _botMotor.IsJumping = false;
                _botMotor.IsCrouching = false;
                _botMotor.IsSprinting = false;
            }
            else
            {
                // Without respawn the motor stays off, and the bot leaves the scene manager's
                // entity list for good.
                _botMotor.enabled = false;

                AiSceneManager.Instance.UnRegisterEntity(this);

                if (GameSession.Instance.IsTdAISession)
                {
                    AiTdSessionSpawner.Instance.BotDied();
                }
            }

            // remove all threats of type "Event" - they are no longer valid:
            AiGamePlay_ThreatData threat = null;
            // Event threats come from heard sounds and are pooled. Each one is removed from both
            // the list and the dictionary and handed back to the pool. The index is stepped back
            // after each removal so the element that shifted into slot i is not skipped.
            for (int i = 0; i < _context.list_threats_all.Count; i++)
            {
                threat = _context.list_threats_all[i];
                if (threat.threatType == ThreatType.Event)
                {
                    _context.list_threats_all.Remove(threat);
                    _context.dict_threats_all.Remove(threat.gameRoundObjectIndex);
                    AiSceneManager.Instance.RecycleThreatData(threat);
                    i--;
                }
            }
        }

        /// <summary>
        /// Brings the bot back after waitTime seconds. It resets buffs and threat memory, spawns
        /// the bot, then turns the motor, NavMeshAgent and utility AI back on. Respawn(0) is also
        /// how OnRoundStart starts the bot each round.
        /// </summary>
        private IEnumerator Respawn(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            if (roundEnded)
            {
                yield return 1;
            }

            // hide pwn UI
            SessionUIRoot.Instance.OnPlayerPwnState(_botPlayer, false, -1f);

            // Any buffs from the previous life are removed before the bot reappears.
            ResetBuffRoutines();

            AiGamePlay_ThreatData threatData = null;
            // Enemy threats are kept but made inactive, and their sight, event and per-life damage
            // values are reset. Total damage is kept. Any other threat is dropped from the list
            // and the dictionary, stepping i back as in OnDeath.
            for (int i = 0; i < _context.list_threats_all.Count; i++)
            {
                threatData = _context.list_threats_all[i];
                if (threatData.threatType == ThreatType.Enemy)
                {
                    threatData.isActive = false;
                    threatData.time_lastSeen = -1.0f;
                    threatData.time_lastEvent = -1.0f;
                    threatData.damage_lastTime = 0.0f;
                    threatData.damage_thisLife = 0.0f;
                }
                else
                {
                    _context.list_threats_all.Remove(threatData);
                    _context.dict_threats_all.Remove(threatData.gameRoundObjectIndex);
                    i--;
                }
            }

            PlayerState = PlayerStates.Alive;

            _botMotor.SetVelocity(Vector3.zero);

            // In TD AI sessions the bot respawns where its player transform already is. Otherwise
            // it takes the scene manager's next spawn point.
            if (GameSession.Instance.IsTdAISession)
            {
                _botPlayer.SpawnBot(_botPlayer.transform.position, _botPlayer.transform.forward);
            }
            else
            {
                SO_PlayerSpawn spawn = AiSceneManager.Instance.GetNextSpawnLocation();
                _botPlayer.SpawnBot(spawn.transform.position, spawn.transform.forward);
            }

            // Resetting lastBotPosition after the teleport keeps Update from reading the spawn
            // jump as movement.
            lastBotPosition = transform.position;

            // Every location starts again at zero visits, so location choices begin fresh each
            // life.
            ResetLocationVisitsCount();

            this.enabled = true;

            _botMotor.GetCharacterController.enabled = true;
            _botMotor.enabled = true;

            // this is important   -  without reenabling the NavMeshAgent we will not
            // propperly get from the point we were killed back to the NavMesh
            _navMeshAgent.enabled = true;
            // The agent was stopped in OnDeath, so isStopped must be cleared or it would plan
            // paths without steering.
            _navMeshAgent.isStopped = false;

            _playerAI.enabled = true;

            // Zeroing previousDestination lets the first MoveTo after respawn go through the
            // closeness check in MoveTo.
            previousDestination = Vector3.zero;
            DesiredFacingDirection = transform.forward;

            // reset ammo
            FullAmmoBot = true;

            // notify subscribers:
            if (entityEvent != null)
            {
                entityEvent.Invoke(this, EntityEventType.Respawned);
            }
        }

        /// <summary>
        /// Records a hit from attacker in that attacker's threat entry, if one exists. Unknown
        /// attackers only reset the regen timer. The attacker's position is taken 1.3 units above
        /// its origin, and the direction is measured from the bot's gun camera.
        /// </summary>
        public void WeWereHit(ILivingEntity attacker, int damage)
        {
            if (attacker != null)
            {
                AiGamePlay_ThreatData threat = null;
                _context.dict_threats_all.TryGetValue(attacker.gameRoundObjectIndex, out threat);
                if (threat != null)
                {
                    Vector3 position_attacker = attacker.position + Vector3.up * 1.3f;
                    Vector3 delta_attacker = position_attacker - _botPlayer.gunCameraTransform.position;
                    Vector3 direction_Attacker = delta_attacker.normalized;

                    // Being hit makes the threat active and stamps the event time. Damage is added
                    // to the per-life and lifetime totals, while damage_lastTime keeps only this
                    // hit.
                    threat.isActive = true;
                    threat.time_lastEvent = Time.time;
                    threat.damage_lastTime = damage;
                    threat.damage_thisLife += damage;
                    threat.damage_total += damage;

                    threat.position_actual = position_attacker;
                    threat.direction_Hint = direction_Attacker;

                    // if the attacker is in front of us, we know the exact position where the attacker is now:
                    if (Vector3.Dot(direction_Attacker, transform.forward) > 0.0f)
                    {
                        threat.time_lastSeen = Time.time;
                        threat.position_lastSeen = position_attacker;
                        threat.direction_lastSeen = direction_Attacker;
                        threat.position_bestGuess = position_attacker;
                    }
                    else
                    {
                        // An attacker behind the bot, where the dot product is 0 or below, is not
                        // treated as seen. The best guess is placed 2 units from the gun camera
                        // along the true direction, so the bot turns the right way without knowing
                        // the range.
                        threat.position_bestGuess = _botPlayer.gunCameraTransform.position + direction_Attacker * 2.0f;
                    }
                }
            }

            // Resetting this counter restarts the delay that HealthRegen waits out before healing.
            timeSinceLastDamageTaken = 0.0f;
        }

        #endregion Interface ILivingEntity





        #region Interface IAgent

        /// <summary>
        /// Handles a world event broadcast to this bot. Events beyond MaximumHearingDistance are
        /// dropped: with a hearing distance of 30, an event 40 units away is ignored. Known threats
        /// are refreshed, and unknown indices create a pooled Event threat at the event's position.
        /// All surviving events mark the threat active and stamp its distance and time.
        /// </summary>
        public void OnGlobalThreatEvent(WorldEventType eventType, ThreatType threatType, IEntity entity, int gameRoundObjectIndex, Vector3 actualEventPosition)
        {
            Vector3 projectedPosition = actualEventPosition - transform.position;

            float distanceToEvent = projectedPosition.magnitude;
            if (MaximumHearingDistance < distanceToEvent)
            {
                return;
            }

            Vector3 eventDirection = projectedPosition.normalized;

            // determine whether there is a chance we may actually see it:
            bool wecouldPotentiallySeeIt = false;
            // Potential sight needs the event inside MaximumViewDistance and in the forward
            // half-space, meaning within 90 degrees of the bot's forward direction.
            if (MaximumViewDistance > distanceToEvent && Vector3.Dot(eventDirection, transform.forward) > 0.0f)
            {
                wecouldPotentiallySeeIt = true;
            }

            // Grenade bounces, jumps and reloads are quiet. If the bot could not see one, it must
            // also lie within LowSoundHearingDistance to count. With low-sound distance 10, a
            // reload 15 units behind the bot is ignored.
            if (eventType == WorldEventType.GrenadeBounce || eventType == WorldEventType.Jumping || eventType == WorldEventType.Reloading)
            {
                // if we dont know that there is an enemy already, ignore the "low priority" events
                if (!wecouldPotentiallySeeIt && LowSoundHearingDistance < distanceToEvent)
                {
                    return;
                }
            }

            AiGamePlay_ThreatData threatData = null;
            _context.dict_threats_all.TryGetValue(gameRoundObjectIndex, out threatData);

            if (threatData != null)
            {
                // Only a gunshot from a known enemy moves that enemy's position, using the same
                // 1.3 raised offset as WeWereHit. Other events on known threats only refresh
                // activity, distance and time.
                if (threatData.threatType == ThreatType.Enemy && eventType == WorldEventType.FiredWeapon)
                {
                    threatData.position_actual = actualEventPosition + Vector3.up * 1.3f;
                    threatData.position_bestGuess = threatData.position_actual;
                }
            }
            else
            {
                Debug.Log("- OnGlobalThreatEvent    -    threat == null)");
                // The new entry is pooled and typed Event, so OnDeath recycles it and Respawn
                // drops it.
                threatData = AiSceneManager.Instance.GetThreatDataFromPool();
                threatData.threatType = ThreatType.Event;
                threatData.gameRoundObjectIndex = gameRoundObjectIndex;
                threatData.position_bestGuess = actualEventPosition;

                _context.list_threats_all.Add(threatData);
                _context.dict_threats_all.Add(gameRoundObjectIndex, threatData);
            }

            threatData.isActive = true;
            threatData.distance_lastSeen = distanceToEvent;
            threatData.time_lastEvent = Time.time;
        }

        /// <summary>
        /// Fraction of a health point left over from the previous HealthRegen call, because
        /// ApplyHealing truncates to whole points.
        /// </summary>
        private float regenRemainder;

        /// <summary>
        /// Each call counts as 0.05 seconds of time since the last damage. Healing only happens
        /// while the bot is alive, the round is in Play, health is below full, and the configured
        /// regen delay has passed.
        /// </summary>
        public void HealthRegen()
        {
            timeSinceLastDamageTaken += 0.05f;

            float healthRegenRate = _botPlayer.Settings.HealthRegenRate.GetValue();
            float healthRegenDelay = _botPlayer.Settings.HealthRegenDelay.GetValue();

            if (!IsDead && GameSession.Instance.CurrentRoundState == RoundState.StateEnum.Play && Health < FullHealth && timeSinceLastDamageTaken >= healthRegenDelay)
            {
                // Example: a regen rate of 10 per second gives 0.5 per call; ApplyHealing
                // truncates it, so the fractional part is carried over to the next call.
                float amount = healthRegenRate * 0.05f + regenRemainder;
                if (amount > 0.0f)
                {
                    // The carry keeps only the fraction. With 0.5 per call the amounts go 0.5,
                    // 1.0, 0.5, 1.0, so one point is added on every second call.
                    regenRemainder = amount - (int)amount;
                    Health = ApplyHealing(amount);
                }
            }
        }

        #endregion Interface IAgent



        #region Implementation IContextProvider

        /// <summary>
        /// The same context is returned whatever AI id asks, so every AI attached to this bot
        /// shares one threat and item state.
        /// </summary>
        public IAIContext GetContext(System.Guid aiId)
        {
            return _context;
        }

        #endregion Implementation IContextProvider





        #region Interface IEntity

        /// <summary>
        /// Sends the NavMeshAgent to destination. An agent disabled in OnDeath or Awake is
        /// re-enabled here, but not while the bot is airborne. The call returns early when the
        /// agent is neither on the NavMesh nor on an off-mesh link, since SetDestination needs a
        /// NavMesh position.
        /// </summary>
        public void MoveTo(Vector3 destination)
        {
            // first we need to ensure NavMeshAgent is enabled
            if (!_navMeshAgent.enabled)
            {
                if (_botMotor.IsAirborn)
                {
                    return;
                }
                _navMeshAgent.enabled = true;
            }

            if (!_navMeshAgent.enabled)
            {
                return;
            }

            if (!_navMeshAgent.isOnNavMesh && !_navMeshAgent.isOnOffMeshLink)
            {
                return;
            }

            if ((previousDestination - destination).sqrMagnitude < 0.1f)
            {
                // no need to update destination if it is already close enough to where we are
                // trying to move there
                return;
            }

            if (_navMeshAgent.isStopped)
            {
                _navMeshAgent.isStopped = false;
            }

            // Calling this also resumes steering, because isStopped was cleared above.
            _navMeshAgent.SetDestination(destination);
        }

        public void ResetPath()
        {
            _navMeshAgent.ResetPath();
        }

        public void StopNavigation()
        {
        }

        public void StartNavigation()
        {
        }

        /// <summary>
        /// Halts steering while keeping the current path, so StartMoving resumes it.
        /// </summary>
        public void StopMoving()
        {
            _navMeshAgent.isStopped = true;
        }

        public void StartMoving()
        {
            _navMeshAgent.isStopped = false;
        }

        private bool weAreReloadingOurWeapon;
        public bool WeAreReloadingOurWeapon => weAreReloadingOurWeapon;

        /// <summary>
        /// The 2.5 second reloading window is fixed here and does not depend on the weapon.
        /// </summary>
        public void Reload()
        {
            if (_botPlayer.EquippedWeapon.WeaponScript.CanReload())
            {
                StartCoroutine(Reloading(2.5f));
            }
        }

        /// <summary>
        /// Sets the one-shot reload flag that ClientTickUpdate sends once, starts the weapon's own
        /// reload, and keeps WeAreReloadingOurWeapon true for duration seconds.
        /// </summary>
        public IEnumerator Reloading(float duration)
        {
            weAreReloadingOurWeapon = true;
            setFlag_ReloadOurWeapon = true;
            _botPlayer.EquippedWeapon.WeaponScript.Reload();
            yield return new WaitForSeconds(duration);
            weAreReloadingOurWeapon = false;
        }

        private bool weAreFiringOurWeapon;
        public bool WeAreFiringOurWeapon => weAreFiringOurWeapon;

        /// <summary>
        /// A burst only starts when the animation is not already firing and the weapon reports it
        /// can fire.
        /// </summary>
        public void StartFiring()
        {
            bool CanFire = !_botPlayer.AnimationComponent.IsFiring;
            if (CanFire && _botPlayer.EquippedWeapon.WeaponScript.CanFire())
            {
                StartCoroutine(Firing(WeaponBurstDuration));
            }
        }

        /// <summary>
        /// Distance measured at the start of the last burst. It is 10 when no threat was set.
        /// </summary>
        public float CurrentFireTargetDistance { get; set; }

        /// <summary>
        /// Runs one burst. The gun camera is aimed once at the start, and the coroutine then waits
        /// in 0.05 second steps while the weapon can still fire. Because the counter starts at
        /// 0.05, a 0.3 second burst waits about five steps, roughly 0.25 seconds.
        /// WeAreFiringOurWeapon stays true for the whole wait.
        /// </summary>
        public IEnumerator Firing(float duration)
        {
            weAreFiringOurWeapon = true;
            currentFireDuration = 0.0f;

            // Default range used when no threat is set.
            float distanceToTarget = 10.0f;

            // this is required to reset the weapon to "idle pos" when starting a burst shot
            Vector3 currentWeaponForward = _botPlayer.EquippedWeapon.WeaponGO.transform.forward;

            {
                Vector3 targetPosition;

                // point the camera towards where the target is - this is required for the LocalAccuracy Computing (RandomSpread computation) of the weapon script:
                if (_currentThreat != null)
                {
                    Vector3 actualTargetDir;
                    if (_currentThreat.entity != null)
                    {
                        // A threat with a live entity is aimed 1.3 above its current position.
                        // Otherwise the stored actual position is used.
                        actualTargetDir = _currentThreat.entity.position + Vector3.up * 1.3f - _botPlayer.gunCameraTransform.position;
                        distanceToTarget = actualTargetDir.magnitude;
                    }
                    else
                    {
                        actualTargetDir = _currentThreat.position_actual - _botPlayer.gunCameraTransform.position;
                        distanceToTarget = actualTargetDir.magnitude;
                    }

                    Vector3 guessTargetDir = _currentThreat.position_bestGuess - _botPlayer.gunCameraTransform.position;

                    // With AimFocusInitial 0.25, the aim is a quarter of the way from the guessed
                    // direction toward the real one, so weaker settings miss by aiming at where
                    // the bot thinks the target is.
                    Vector3 lerpTargetDir = Vector3.Lerp(guessTargetDir, actualTargetDir, AimFocusInitial);

                    targetPosition = _botPlayer.gunCameraTransform.position + lerpTargetDir;
                }
                else
                {
                    // With no threat the camera looks 100 units along the weapon's current forward
                    // direction.
                    targetPosition = _botPlayer.gunCameraTransform.position + currentWeaponForward * 100.0f;
                }

                _botPlayer.gunCameraTransform.LookAt(targetPosition);

                CurrentFireTargetDistance = distanceToTarget;

                // The setup above counts as the first 0.05 seconds of the burst.
                currentFireDuration = 0.05f;

                while (_botPlayer.EquippedWeapon.WeaponScript.CanFire() && currentFireDuration < duration)
                {
                    yield return new WaitForSeconds(0.05f);

                    currentFireDuration += 0.05f;
                }
            }

            weAreFiringOurWeapon = false;
        }

        public void ThrowBomb()
        {
        }


        /// <summary>
        /// Returns the new health without storing it; callers assign it. The amount is truncated to
        /// whole points and the result is capped at FullHealth. For example, 90 + 25.7 gives 115,
        /// which is capped to 100 when full health is 100.
        /// </summary>
        public int ApplyHealing(float amount)
        {
            int newHealth = Health + (int)amount;
            if (newHealth > FullHealth)
            {
                newHealth = FullHealth;
            }
            return newHealth;
        }

        /// <summary>
        /// Like ApplyHealing, but capped at a fixed 100 rather than at FullArmor or the bot
        /// definition's armor.
        /// </summary>
        public int ApplyArmor(float amount)
        {
            int newArmor = Armor + (int)amount;
            if (newArmor > 100.0f)
            {
                newArmor = 100;
            }
            return newArmor;
        }

        /// <summary>
        /// Returns true only when the pickup was used, which needs health below full.
        /// </summary>
        public bool AddHealthFromPickup(SO_HealthSpawner healtSpawner)
        {
            if (Health < FullHealth)
            {
                Health = ApplyHealing(healtSpawner.HealthAmount);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any ammo below 100 percent on the equipped weapon refills every weapon through
        /// FullAmmoBot, whatever the pickup's amount.
        /// </summary>
        public bool AddAmmoFromPickup(SO_AmmoSpawner ammoSpawner)
        {
            if (AmmoPercent < 100.0f)
            {
                FullAmmoBot = true;
                return true;
            }
            return false;
        }

        public bool AddArmorFromPickup(SO_ArmorSpawner armorSpawner)
        {
            if (Armor < 100)
            {
                Armor = ApplyArmor(armorSpawner.ArmorAmount);
                return true;
            }
            return false;
        }

        public void AddWeaponFromPickup(SO_WeaponSpawner weaponSpawner)
        {
        }

        public void AddGrenadeLauncherFromPickup(SO_GrenadeLauncher grenadeLauncherSpawner)
        {
        }

        /// <summary>
        /// Applies a named powerup. All active buffs and buff coroutines are cleared first, so the
        /// bot carries only one pickup buff at a time. Each recognized name sets its id and expiry
        /// in seconds and applies the buff locally. AmmoRegen also starts the refill loop. AmpBuff
        /// is started for every call and removes the buff when its time runs out.
        /// </summary>
        public void AddBuffPowerupFromPickup(SO_BuffPowerupSpawner buffPowerupSpawner)
        {
            this.ResetBuffRoutines();
            ApplyPlayerBuff buff = new ApplyPlayerBuff();
            if (buffPowerupSpawner.BuffName == "HealthRegen")
            {
                buff.BuffId = 203;
                buff.PlayerId = this.BotPlayer.ServerId;
                buff.ExpireTime = 15;
                if (this.BotPlayer != null && buff.PlayerId == this.BotPlayer.ServerId)
                {
                    this.BotPlayer.Buffs.ProcessApplyPlayerBuff(buff, false);
                }
                SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed((int)buff.PlayerId, buff.BuffId);
            }
            else if (buffPowerupSpawner.BuffName == "DamageAmp")
            {
                buff.BuffId = 201;
                buff.PlayerId = this.BotPlayer.ServerId;
                buff.ExpireTime = 25;
                if (this.BotPlayer != null && buff.PlayerId == this.BotPlayer.ServerId)
                {
                    this.BotPlayer.Buffs.ProcessApplyPlayerBuff(buff, false);
                }
                SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed((int)buff.PlayerId, buff.BuffId);
            }
            else if (buffPowerupSpawner.BuffName == "MovementAmp")
            {
                buff.BuffId = 202;
                buff.PlayerId = this.BotPlayer.ServerId;
                buff.ExpireTime = 25;
                if (this.BotPlayer != null && buff.PlayerId == this.BotPlayer.ServerId)
                {
                    this.BotPlayer.Buffs.ProcessApplyPlayerBuff(buff, false);
                }
                SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed((int)buff.PlayerId, buff.BuffId);
            }
            else if (buffPowerupSpawner.BuffName == "AmmoRegen")
            {
                buff.BuffId = 204;
                buff.PlayerId = this.BotPlayer.ServerId;
                buff.ExpireTime = 15;
                if (this.BotPlayer != null && buff.PlayerId == this.BotPlayer.ServerId)
                {
                    this.BotPlayer.Buffs.ProcessApplyPlayerBuff(buff, false);
                }
                ammoBuffRoutine = StartCoroutine(RefillAmmoBuff(buff));
                SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed((int)buff.PlayerId, buff.BuffId);
            }
            buffRoutine = StartCoroutine(AmpBuff(buff));
        }

        /// <summary>
        /// Refills all weapons every frame while the ammo buff is still listed as active, so the
        /// bot never runs dry during the buff.
        /// </summary>
        private IEnumerator RefillAmmoBuff(ApplyPlayerBuff buff)
        {
            while (this.BotPlayer.Buffs.ActiveBuffs.ContainsKey(buff.BuffId))
            {
                this.FullAmmoBot = true;
                yield return null;
            }
            this.FullAmmoBot = false;
        }

        /// <summary>
        /// Waits the buff's ExpireTime in seconds, then removes that buff id from the player.
        /// </summary>
        private IEnumerator AmpBuff(ApplyPlayerBuff buff)
        {
            yield return new WaitForSeconds((float)buff.ExpireTime);
            RemovePlayerBuff rem = new RemovePlayerBuff();
            rem.BuffId = buff.BuffId;
            this.BotPlayer.Buffs.ProcessRemovePlayerBuff(rem, true);
            yield break;
        }

        /// <summary>
        /// Removes every active buff and stops both buff coroutines. The keys are copied into a
        /// list first because removing a buff changes ActiveBuffs while it is being looped over.
        /// </summary>
        private void ResetBuffRoutines()
        {
            List<short> buffKeys = new List<short>(this.BotPlayer.Buffs.ActiveBuffs.Keys);
            for (int i = 0; i < buffKeys.Count; i++)
            {
                RemovePlayerBuff remPlayerBuff = new RemovePlayerBuff();
                remPlayerBuff.BuffId = buffKeys[i];
                this.BotPlayer.Buffs.ProcessRemovePlayerBuff(remPlayerBuff, false);
            }
            if (this.buffRoutine != null)
            {
                base.StopCoroutine(this.buffRoutine);
            }
            if (this.ammoBuffRoutine != null)
            {
                base.StopCoroutine(this.ammoBuffRoutine);
            }
            this.buffRoutine = null;
            this.ammoBuffRoutine = null;
        }

        /// <summary>
        /// Arrival only counts for the current target. The visit counter is found by the item's
        /// position in items_location, which lines up with location_visits because both are filled
        /// together in PopulateContextWithStaticContent.
        /// </summary>
        public void OnReachedLocationItem(IItem location)
        {
            if (location == _locationTarget)
            {
                int index = _context.items_location.IndexOf(location);
                _context.location_visits[index]++;
                previouslocationTarget = _locationTarget;
                _locationTarget = null;
                Debug.Log("OnReachedLocationItem()   -   " + location.gameObject.name);
            }
        }

        #endregion Interface IEntity


        /// <summary>
        /// Rebuilds the item lists from the scene manager. Every non-null item goes into items, and
        /// health, armor and ammo items are also placed in their own lists. Location items get a
        /// zero visit count at the same index. Static positions come from location items in TD AI
        /// sessions and from player spawn points otherwise. Finally one weapon entry is added for
        /// each of the primary, secondary and melee slots.
        /// </summary>
        private void PopulateContextWithStaticContent()
        {
            if (_context.items.Count > 0)
            {
                _context.items.Clear();
            }

            if (_context.items_health.Count > 0)
            {
                _context.items_health.Clear();
            }

            if (_context.items_armor.Count > 0)
            {
                _context.items_armor.Clear();
            }

            if (_context.items_ammo.Count > 0)
            {
                _context.items_ammo.Clear();
            }

            if (_context.items_location.Count > 0)
            {
                _context.items_location.Clear();
            }

            if (_context.location_visits.Count > 0)
            {
                _context.location_visits.Clear();
            }

            if (_context.weaponsInfo.Count > 0)
            {
                _context.weaponsInfo.Clear();
            }

            IItem itemEntity = null;

            for (int i = 0; i < AiSceneManager.Instance.Items.Count; i++)
            {
                itemEntity = AiSceneManager.Instance.Items[i];
                if (itemEntity == null)
                {
                    continue;
                }
                switch (itemEntity.itemType)
                {
                    case ItemType.Health:
                        _context.items_health.Add(itemEntity);
                        break;
                    case ItemType.Armor:
                        _context.items_armor.Add(itemEntity);
                        break;
                    case ItemType.Ammo:
                        _context.items_ammo.Add(itemEntity);
                        break;
                    default:
                        break;
                }

                // Items of any other type still appear in the general items list.
                _context.items.Add(itemEntity);
            }

            for (int i = 0; i < AiSceneManager.Instance.LocationItems.Count; i++)
            {
                itemEntity = AiSceneManager.Instance.LocationItems[i];
                if (itemEntity == null)
                {
                    continue;
                }
                _context.items_location.Add(itemEntity);
                // location_visits must stay the same length as items_location, and in the same
                // order, for OnReachedLocationItem and ResetLocationVisitsCount.
                _context.location_visits.Add(0);

                if (GameSession.Instance.IsTdAISession)
                {
                    _context.staticPositions.Add(itemEntity.gameObject.transform.position);
                }
            }

            if (!GameSession.Instance.IsTdAISession)
            {
                SO_PlayerSpawn spawn = null;
                for (int i = 0; i < AiSceneManager.Instance.PlayerSpawns.Count; i++)
                {
                    spawn = AiSceneManager.Instance.PlayerSpawns[i];
                    _context.staticPositions.Add(spawn.transform.position);
                }
            }

            // A new info object is made for each slot so the three list entries do not share one
            // instance.
            LocalBotWeapon_AiInfo weaponinfo = new LocalBotWeapon_AiInfo();
            weaponinfo.slot = WeaponSlots.Primary;
            weaponinfo.weapon = _botPlayer.PrimaryWeapon;
            _context.weaponsInfo.Add(weaponinfo);
            weaponinfo = new LocalBotWeapon_AiInfo();
            weaponinfo.slot = WeaponSlots.Secondary;
            weaponinfo.weapon = _botPlayer.SecondaryWeapon;
            _context.weaponsInfo.Add(weaponinfo);
            weaponinfo = new LocalBotWeapon_AiInfo();
            weaponinfo.slot = WeaponSlots.Melee;
            weaponinfo.weapon = _botPlayer.MeleeWeapon;
            _context.weaponsInfo.Add(weaponinfo);
        }

        /// <summary>
        /// Subscribed to every enemy entity by AddThreatToContext. When such an enemy is killed,
        /// its threat goes inactive, and if it was the current threat the bot drops it along with
        /// attackTarget.
        /// </summary>
        private void OnOtherEntityEvent(IEntity entity, EntityEventType eventType)
        {
            AiGamePlay_ThreatData data = null;
            _context.dict_threats_all.TryGetValue(entity.gameRoundObjectIndex, out data);

            if (data != null)
            {
                if (data.threatType == ThreatType.Enemy)
                {
                    if (eventType == EntityEventType.Killed)
                    {
                        data.isActive = false;
                        if (currentThreat == data)
                        {
                            currentThreat = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a threat under index in both the list and the dictionary. Dictionary.Add
        /// throws if the index is already present, so each index may be added once per context.
        /// Threats with an entity also subscribe to that entity's events.
        /// </summary>
        public void AddThreatToContext(AiGamePlay_ThreatData threat, int index)
        {
            threat.gameRoundObjectIndex = index;

            if (threat.entity != null)
            {
                threat.entity.entityEvent += OnOtherEntityEvent;
            }

            _context.list_threats_all.Add(threat);
            _context.dict_threats_all.Add(index, threat);
        }

        /// <summary>
        /// Builds the enemy threats after all entities exist. A bot on the AI team treats every
        /// other living entity, including other bots, as an enemy. A bot on any other team only
        /// targets humans.
        /// </summary>
        private void PopulateContextWithPlayers()
        {
            if (_context.list_threats_all.Count > 0)
            {
                _context.list_threats_all.Clear();
            }

            if (_context.dict_threats_all.Count > 0)
            {
                _context.dict_threats_all.Clear();
            }

            AiGamePlay_ThreatData threatData = null;
            ILivingEntity livingEntity = null;

            if (_botPlayer.Team == TwitchTeams.AI)
            {
                for (int i = 0; i < AiSceneManager.Instance.LivingEntities.Count; i++)
                {
                    livingEntity = AiSceneManager.Instance.LivingEntities[i];
                    if (livingEntity.gameObject != this.gameObject)
                    {
                        threatData = AiSceneManager.Instance.GetThreatDataFromPool();
                        threatData.threatType = ThreatType.Enemy;
                        threatData.entity = livingEntity;
                        AddThreatToContext(threatData, livingEntity.gameRoundObjectIndex);
                    }
                }
            }
            else
            {
                for (int i = 0; i < AiSceneManager.Instance.LivingEntities.Count; i++)
                {
                    livingEntity = AiSceneManager.Instance.LivingEntities[i];
                    if (livingEntity.entityType == EntityType.Human)
                    {
                        threatData = AiSceneManager.Instance.GetThreatDataFromPool();
                        threatData.threatType = ThreatType.Enemy;
                        threatData.entity = livingEntity;
                        AddThreatToContext(threatData, livingEntity.gameRoundObjectIndex);
                    }
                }
            }

        }

        /// <summary>
        /// Sets every visit counter to zero while keeping the list length, so the counters stay
        /// aligned with items_location.
        /// </summary>
        private void ResetLocationVisitsCount()
        {
            if (_context.location_visits.Count > 0)
            {
                for (int i = 0; i < _context.location_visits.Count; i++)
                {
                    _context.location_visits[i] = 0;
                }
            }
        }

        /// <summary>
        /// Sets up the bot in dependency order. The player id and name come first, then the
        /// component references and the context. The AI and NavMeshAgent are created disabled.
        /// After that come the event indices, the tuning values from BotPlayerConfig, bot creation,
        /// scoreboard registration and the static context.
        /// </summary>
        private void Awake()
        {
            _botConfiguration = GetComponent<BotPlayerConfig>();

            // Each bot takes the manager's next agent id as its player id.
            _botConfiguration.botDefinition.PlayerId = AiAgentManager.Instance.NextAgentId;

            // if the bot has been setup through the bot maker tool, it already has a name:
            if (AiDifficultySet.Instance == null)
            {
                // Names are picked by how far the id lies past the first agent id. With a start of
                // 100 and an id of 103, the name is agentNames[3].
                int index = _botConfiguration.botDefinition.PlayerId - AiAgentManager.Instance.agentPlayerID_startAt;
                _botConfiguration.botDefinition.Name = AiAgentManager.Instance.agentNames[index];
            }

            _botMotor = GetComponent<SimpleBotMotor>();

            _botPlayer = GetComponent<LocalBotPlayer>();

            _navMeshAgent = GetComponent<NavMeshAgent>();

            // The context is created after the component lookups, before anything reads or fills
            // it.
            _context = new BotPlayerContext(this);

            _playerAI = GetComponent<UtilityAIComponent>();
            // The utility AI stays off here. Respawn is what enables it, when OnRoundStart calls
            // Respawn(0).
            _playerAI.enabled = false;

            _navMeshAgent.radius = 0.37f;   // based on the bots CharacterController.radius

            // The agent plans paths but never moves the transform. SimpleBotMotor does the moving,
            // and Update writes the transform back into nextPosition.
            _navMeshAgent.updatePosition = false;
            _navMeshAgent.enabled = false;

            EventIndex_footSteps = AiSceneManager.Instance.GetNextGameRoundObjectIndex();
            EventIndex_fireWeapon = AiSceneManager.Instance.GetNextGameRoundObjectIndex();
            EventIndex_causedExplosion = AiSceneManager.Instance.GetNextGameRoundObjectIndex();
            EventIndex_causedBulletImpact = AiSceneManager.Instance.GetNextGameRoundObjectIndex();
            EventIndex_causedGrenadeImpact = AiSceneManager.Instance.GetNextGameRoundObjectIndex();

            TurningSpeed = _botConfiguration.turningSpeed;
            MaximumViewDistance = _botConfiguration.maximumViewDistance;
            MaximumHearingDistance = _botConfiguration.maximumHearingDistance;
            LowSoundHearingDistance = _botConfiguration.lowSoundHearingDistance;
            ClairvoyanceTime = _botConfiguration.clairvoyanceTime;
            ClairvoyanceDistance = _botConfiguration.clairvoyanceDistance;
            MemoryTime = _botConfiguration.memoryTime;
            LookAtMemoryTime = _botConfiguration.lookAtMemoryTime;
            WeaponBurstDuration = _botConfiguration.weaponBurstDuration;
            AimFocusInitial = _botConfiguration.aimFocusInitial;
            WeaponReloadThreshold = _botConfiguration.weaponReloadThreshold;

            // Bot creation runs after all settings are read, so it sees the final configuration.
            _botPlayer.CreateBot(_botConfiguration);

            // this is required to make the bot appear on the score table (for AI sessions that are not using the AiSessionReplicate_SinglePlayer ScoreboardData - e.g.: TD session):
            AiGameSession aiSession = GameSession.Instance as AiGameSession;
            // The bot is keyed by its server id in the session's bot list. The cast returns null
            // outside AI game sessions, which skips this step.
            if (aiSession != null)
            {
                Debug.Log("AiBot    -    Awake()    aiSession != null");
                aiSession.BotPlayers.Add(_botPlayer.ServerId, _botPlayer);
            }


            PlayerState = PlayerStates.Alive;

            PopulateContextWithStaticContent();

            closeQuarterRayTest = AiUtility.CreateCircleRayTest(Vector3.up, 10);
        }

        /// <summary>
        /// Runs as a coroutine. It initializes the bot, then waits frame by frame until the scene
        /// manager reports that every entity has spawned, so the enemy list includes all players.
        /// </summary>
        IEnumerator Start()
        {
            _botPlayer.InitializeBot();

            while (!AiSceneManager.Instance.HasSpawnedAllEntities)
            {
                yield return null;
            }

            PopulateContextWithPlayers();
        }

        /// <summary>
        /// Leaves the scene manager's entity list when the GameObject is destroyed, as OnDeath does
        /// without respawn.
        /// </summary>
        private void OnDestroy()
        {
            AiSceneManager.Instance.UnRegisterEntity(this);
        }

        /// <summary>
        /// Resetting the sample point each time the component is enabled keeps the first movement
        /// sample in Update from covering time spent disabled.
        /// </summary>
        private void OnEnable()
        {
            lastBotPosition = transform.position;
        }

        /// <summary>
        /// Runs every frame. It first drops inactive threats, then for a living bot samples
        /// movement, feeds steering into the motor, syncs the agent to the transform, picks a
        /// facing direction, and starts an offset check when the agent drifts from the transform.
        /// </summary>
        void Update()
        {
            if (currentThreat != null)
            {
                if (!currentThreat.isActive)
                {
                    currentThreat = null;
                }
            }
            else
            {
                // Assigning null through the currentThreat setter also clears a leftover
                // attackTarget.
                if (attackTarget != null)
                {
                    Debug.Log("------------ currentThreat == null     -     attackTarget != null");
                    currentThreat = null;
                }
            }

            if (IsDead)
            {
                return;
            }

            // The timer keeps growing here and is only reset in ClientTickUpdate. Once it passes
            // 0.05 the movement sample below runs every frame until the next state push.
            updateAnimationTimer += Time.deltaTime;
            if (updateAnimationTimer >= 0.05f)
            {
                newBotVelocity = transform.position - lastBotPosition;
                lastBotPosition = transform.position;
                float sqrMag = newBotVelocity.magnitude;
                // The displacement since the last sample must exceed 0.1 units to count as
                // movement and to widen the crosshair.
                if (sqrMag > 0.1f)
                {
                    LastTimeWeMoved = Time.time;

                    if (_botPlayer.EquippedWeapon != null)
                    {
                        _botPlayer.EquippedWeapon.WeaponScript.Reticle.PerformAction(CrosshairAction.Walk);
                    }
                }
            }

            // With no transform carrying the bot, agent steering drives the motor and jumping is
            // cleared.
            if (_movedByTransform == null)
            {
                _botMotor.IsJumping = false;
                Move(_navMeshAgent.velocity, Time.deltaTime);
            }
            else
            {
                // While carried, a bot that has not moved for at least a second while on the
                // NavMesh and off any link is treated as stuck, and the carrier is dropped.
                if (LastTimeWeMoved + 1.0f <= Time.time && _navMeshAgent.isOnNavMesh && !_navMeshAgent.isOnOffMeshLink)
                {
                    Debug.Log("We might be stuck, setting _movedByTransform = null: " + _movedByTransform.name);
                    _movedByTransform = null;
                }
            }

            // Because updatePosition is off, this keeps the agent's simulated position matched to
            // where the motor actually put the bot.
            _navMeshAgent.nextPosition = transform.position;

            if (currentThreat != null)
            {
                if (UsePathDirection)
                {
                    DesiredFacingDirection = _navMeshAgent.desiredVelocity;
                }
                else
                {
                    Ai_JumpLink jumpLink = null;
                    if (CheckOverrideFacingDirForJumpLink(out jumpLink))
                    {
                        if (jumpLink != null)
                        {
                            DesiredFacingDirection = jumpLink.JumpLinkDirection;
                        }
                        else
                        {
                            DesiredFacingDirection = _navMeshAgent.desiredVelocity;
                        }
                    }
                    else
                    {
                        // Without path or jump-link overrides, the bot faces its best guess of the
                        // threat as seen from the gun camera.
                        DesiredFacingDirection = currentThreat.position_bestGuess - _botPlayer.gunCameraTransform.position;
                    }
                }
            }
            else
            {
                DesiredFacingDirection = _navMeshAgent.desiredVelocity;
            }

            // CurrentFacingDirection moves smoothly toward the desired direction instead of
            // snapping to it.
            CurrentFacingDirection = Vector3.Lerp(CurrentFacingDirection, DesiredFacingDirection, Time.deltaTime * TurningSpeed);

            // A gap over 0.7 units starts one check at a time. The handle stays set until the
            // check ends, and OnDeath clears it.
            if (Vector3.Distance(_navMeshAgent.nextPosition, transform.position) > 0.7f && checkAgentOffset == null)
            {
                checkAgentOffset = StartCoroutine(CheckAgentOffset());
            }
        }

        /// <summary>
        /// Gives a drift time to settle before resyncing. It waits up to 0.5 seconds for the bot to
        /// leave the ground, then for as long as it is airborne, then another 0.5 seconds. If the
        /// agent is still more than 0.5 units off, turning the agent off and on places it again at
        /// the bot's position.
        /// </summary>
        private IEnumerator CheckAgentOffset()
        {
            float wTime = 0.0f;
            while (!BotMotor.IsAirborn && wTime < 0.5f)
            {
                wTime += Time.deltaTime;
                yield return null;
            }

            while (BotMotor.IsAirborn)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);

            if (Vector3.Distance(_navMeshAgent.nextPosition, transform.position) > 0.5f)
            {
                _navMeshAgent.enabled = false;
                _navMeshAgent.enabled = true;
            }
            checkAgentOffset = null;
        }

        // This method checks whether the new desired facing direction needs to change if we are moving
        // either on a jumpLink or towards a jumpLink that needs to be jumped:
        private bool CheckOverrideFacingDirForJumpLink(out Ai_JumpLink jumpLinkOut)
        {
            bool jumpLinkActive = false;

            bool movingOnJumpLink = false;
            bool movingTowardsJumpLink = false;

            float distanceToJumpLink = 100.0f;

            Ai_JumpLink jumpLink = null;
            // On a link, a jump link that is not a fall-down counts as active. A moving platform
            // also counts, but jumpLink stays null, so Update uses the path direction.
            if (_navMeshAgent.isOnOffMeshLink)
            {
                if (_navMeshAgent.currentOffMeshLinkData.offMeshLink != null)
                {
                    jumpLink = _navMeshAgent.currentOffMeshLinkData.offMeshLink.gameObject.GetComponent<Ai_JumpLink>();
                    if (jumpLink != null)
                    {
                        if (jumpLink.fallDown)
                        {
                            movingOnJumpLink = false;
                        }
                        else
                        {
                            movingOnJumpLink = true;
                        }
                    }
                    else // can't be a jumpLink - as this would have been caught by the jumpLink component check above, so it must be a moving platform:
                    {
                        Ai_MovingPlatform movingPlatform = _navMeshAgent.currentOffMeshLinkData.offMeshLink.gameObject.GetComponent<Ai_MovingPlatform>();
                        if (movingPlatform != null)
                        {
                            movingOnJumpLink = true; // we just need this to be true, so that the facing direction gets updated
                            Debug.Log("We Are on Platform");
                        }
                    }
                }
            }
            else if (_navMeshAgent.nextOffMeshLinkData.valid)
            {
                if (_navMeshAgent.nextOffMeshLinkData.offMeshLink != null)
                {
                    jumpLink = _navMeshAgent.nextOffMeshLinkData.offMeshLink.gameObject.GetComponent<Ai_JumpLink>();
                    if (jumpLink != null)
                    {
                        // Approaching counts only within the link's botSteeringDistance of its
                        // start point. For example, 3 units away with a steering distance of 4 is
                        // active, unless the link is a fall-down.
                        Vector3 projecetedDist = _navMeshAgent.nextOffMeshLinkData.startPos - position;
                        distanceToJumpLink = projecetedDist.magnitude;
                        if (distanceToJumpLink < jumpLink.botSteeringDistance)
                        {
                            movingTowardsJumpLink = true;
                            if (jumpLink.fallDown)
                            {
                                movingTowardsJumpLink = false;
                            }
                        }
                    }
                }
            }

            // The link is returned even when not active. Callers use it only when the result is
            // true.
            if (movingTowardsJumpLink || movingOnJumpLink)
            {
                jumpLinkActive = true;
            }

            jumpLinkOut = jumpLink;
            return jumpLinkActive;
        }

        #region Statistices       



        /// <summary>
        /// Health as 0 to 100. For example, 75 of 150 gives 50.
        /// </summary>
        public float HealthPercent
        {
            get
            {
                return 100.0f * _botPlayer.Health / (float)_botPlayer.FullHealth;
            }
        }

        /// <summary>
        /// Measured against the bot definition's armor rather than the 100 cap used by ApplyArmor,
        /// so it can exceed 100 when the definition is lower.
        /// </summary>
        public float ArmorPercent
        {
            get
            {
                return 100.0f * _botPlayer.Armor / (float)_botConfiguration.botDefinition.Armor;
            }
        }

        /// <summary>
        /// Total ammo on the equipped weapon as a percentage of its maximum. AddAmmoFromPickup
        /// compares this against 100.
        /// </summary>
        public float AmmoPercent
        {
            get
            {
                return 100.0f * _botPlayer.EquippedWeapon.WeaponScript.TotalAmmo / (float)_botPlayer.EquippedWeapon.Settings.MaxAmmo.GetValue();
            }
        }

        public float MagAmmo
        {
            get
            {
                if (_botPlayer.EquippedWeapon != null)
                {
                    return _botPlayer.EquippedWeapon.WeaponScript.MagAmmo;
                }
                // With no weapon equipped this returns 1000 rather than zero.
                return 1000;
            }
        }

        /// <summary>
        /// Rounds left in the magazine as a percentage of the magazine size. For example, 6 of 30
        /// gives 20.
        /// </summary>
        public float MagAmmoPercent
        {
            get
            {
                return 100.0f * _botPlayer.EquippedWeapon.WeaponScript.MagAmmo / (float)_botPlayer.EquippedWeapon.Settings.RoundsPerMagazine.GetValue();
            }
        }

        public float EquippedWeapon_OptimalRange
        {
            get
            {
                return _botPlayer.EquippedWeapon.Settings.OptimalRange.GetValue();
            }
        }

        /// <summary>
        /// Taken as one fifth of the optimal range. An optimal range of 25 gives 5.
        /// </summary>
        public float EquippedWeapon_MinimumRange
        {
            get
            {
                return _botPlayer.EquippedWeapon.Settings.OptimalRange.GetValue() * 0.2f;
            }
        }

        public float EquippedWeapon_MaximumRange
        {
            get
            {
                return _botPlayer.EquippedWeapon.Settings.MaxRange.GetValue();
            }
        }

        #endregion     Statistices


        #region Interface ILivingEntity

        public int currentHealth
        {
            get
            {
                return _botPlayer.Health;
            }
        }

        public void TakeDamage(int amount)
        {
        }

        public void TakeDamage(int amount, Vector3 hitPoint)
        {
        }

        #endregion Interface ILivingEntity


        #region Interface ILivingEntity

        /// <summary>
        /// Health, FullHealth, Armor and IsDead all read and write the LocalBotPlayer, so the bot
        /// and its player always agree.
        /// </summary>
        public int Health
        {
            get
            {
                return _botPlayer.Health;
            }
            set
            {
                _botPlayer.Health = value;
            }
        }

        public int FullHealth
        {
            get
            {
                return _botPlayer.FullHealth;
            }
            set
            {
                _botPlayer.FullHealth = value;
            }
        }

        public int Armor
        {
            get
            {
                return _botPlayer.Armor;
            }
            set
            {
                _botPlayer.Armor = value;
            }
        }

        public int FullArmor { get; private set; }

        public bool IsDead
        {
            get
            {
                return _botPlayer.IsDead;
            }
            set
            {
                _botPlayer.IsDead = value;
            }
        }

        public int ObjectIdThatKilledMe { get; private set; }

        public DamageFlags DeathFlags { get; private set; }

        public float SecondsPlayerHasBeenDead { get; private set; }

        public float SecondsTillPlayerRespawn { get; private set; }

        public bool HasKilled { get; private set; }

        public bool IsLoading { get; private set; }

        public BotPlayerInput InputController
        {
            get
            {
                return inputController;
            }
        }

        public float PercentZoomedIn { get; private set; }

        //Whether zoom is happening
        public bool IsZoomInActive
        {
            // The checks run in order and the first one that matches decides the result. The aim
            // button is checked before the toggle setting.
            get
            {
                //If we don't have an equipped weapon return false
                if (_botPlayer.EquippedWeapon == null)
                    return false;

                //If the current weapon can't go ADS return false
                if (!_botPlayer.EquippedWeapon.Settings.CanGoADS.GetValue())
                    return false;

                //If we are sprinting return false
                if (_botMotor.IsSprinting)
                    return false;

                //If we are equipping return false
                if (PlayerAnimation.IsEquipping)
                    return false;

                //If we were damaged out of zoom or are reloading return false
                if (this.damagedOutOfZoom || PlayerAnimation.ReloadState != LocalPlayerAnimation.ReloadAnimState.NotReloading)
                    return false;

                //if the zoom button is being used, then return true
                if (InputController.AimHeld)
                    return true;

                //if the zoom toggle is active return true
                if (this.IsZoomToggleActive && ProfileManager.Profile.Settings.ZoomToggle)
                    return true;

                return false;
            }
        }

        public float CalculateDefaultMainCameraFOV()
        {
            return 60.0f;
        }

        public float CalculateDefaultGunCameraFOV()
        {
            return 50.0f;
        }

        public Minimap.MinimapTarget MinimapTgt { get; private set; }

        public bool IsZooming { get; private set; }

        #endregion Interface ILivingEntity





        #region Methods  -  part used directly by the game session

        // Push our player state to other clients
        public void ClientTickUpdate()
        {
            // we only need to update the animations every 50ms:
            if (updateAnimationTimer < 0.05f)
            {
                return;
            }

            // A fresh state object is built for each tick, so flags from earlier ticks never carry
            // over.
            UpdateLocalBotState newState = new UpdateLocalBotState();

            newState.Timestamp = GameSession.Instance.TimestampForMessagesToServer;

            newState.Position = this.transform.position.ToTwitchVector();

            newState.LookAt = CurrentFacingDirection.ToTwitchVector();

            if (_botMotor.IsCrouching)
            {
                newState.Flags |= PlayerFlags.IsDucked;
            }

            if (_botMotor.IsMoving)
            {
                newState.Flags |= PlayerFlags.IsMoving;
            }

            if (_botMotor.IsSprinting)
            {
                newState.Flags |= PlayerFlags.IsSprinting;
            }

            if (_botMotor.IsJumping)
            {
                newState.Flags |= PlayerFlags.IsJumping;
            }

            if (IsZooming)
            {
                newState.Flags |= PlayerFlags.IsZooming;
            }

            if (PlayerState == PlayerStates.Pwning)
            {
                newState.Flags |= PlayerFlags.IsPwning;
            }

            if (weAreFiringOurWeapon)
            {
                newState.Flags |= PlayerFlags.IsShooting;
            }

            // The reload flag is sent on one tick only, then cleared, while IsShooting follows
            // weAreFiringOurWeapon on every tick.
            if (setFlag_ReloadOurWeapon)
            {
                newState.Flags |= PlayerFlags.IsReloading;
                setFlag_ReloadOurWeapon = false;
            }

            if (PlayerAnimation.IsThrowing)
            {
                newState.Flags |= PlayerFlags.IsThrowing;
            }

            newState.Velocity = _botMotor.Velocity;

            // The live flags are saved before the dead override below, so currentPlayerFlags never
            // holds the pwned-only value.
            currentPlayerFlags = newState.Flags;

            // if we are dead we will tell this to the server:
            if (IsDead)
            {
                newState.Flags = PlayerFlags.PwnedState;
            }

            // Resetting the timer here gates both this method and the movement sample in Update to
            // the next 0.05 seconds.
            updateAnimationTimer = 0.0f;

            _botPlayer.ProcessUpdateRemotePlayerState(newState);

            // Each sent tick counts as 0.05 seconds, so the ping is refreshed about every 100 sent
            // ticks, or 5 seconds.
            secondsTillPingUpdate -= 0.05f;
            if (secondsTillPingUpdate <= 0.0f)
            {
                // update our own ping
                GameSession.Instance.ScoreboardData.UpdatePlayerPing(_botPlayer.ServerId, (ushort)GameSession.Instance.ServerPing);
                secondsTillPingUpdate = 5.0f;
            }
        }

        /// <summary>
        /// True only when the primary, secondary and grenade weapons all report full ammo. Setting
        /// true refills every weapon that exists, melee included. Setting false changes nothing.
        /// </summary>
        public bool FullAmmoBot
        {
            get
            {
                return _botPlayer.PrimaryWeapon.WeaponScript.HasFullAmmo
                && _botPlayer.SecondaryWeapon.WeaponScript.HasFullAmmo
                && _botPlayer.GrenadeWeapon.WeaponScript.HasFullAmmo;
            }
            set
            {
                if (value == true)
                {
                    if (_botPlayer.PrimaryWeapon != null)
                    {
                        _botPlayer.PrimaryWeapon.WeaponScript.InitializeAmmo();
                    }
                    if (_botPlayer.SecondaryWeapon != null)
                    {
                        _botPlayer.SecondaryWeapon.WeaponScript.InitializeAmmo();
                    }
                    if (_botPlayer.MeleeWeapon != null)
                    {
                        _botPlayer.MeleeWeapon.WeaponScript.InitializeAmmo();
                    }
                    if (_botPlayer.GrenadeWeapon != null)
                    {
                        _botPlayer.GrenadeWeapon.WeaponScript.InitializeAmmo();
                    }
                }
            }
        }

        /// <summary>
        /// Marks the round as over and idles the bot, then kills it without respawn, so it is also
        /// unregistered from the scene.
        /// </summary>
        internal void OnRoundEnd()
        {
            roundEnded = true;
            PlayerState = PlayerStates.Idle;

            _botPlayer.OnRoundEnd();
            OnDeath(false);
        }

        /// <summary>
        /// Restores stamina and runs Respawn with no delay, which enables the AI and navigation
        /// that Awake left off.
        /// </summary>
        internal void OnRoundStart()
        {
            _botMotor.ResetStamina();

            StartCoroutine(Respawn(0.0f));
        }

        #endregion Methods  -  part used directly by the game session


    }
}
