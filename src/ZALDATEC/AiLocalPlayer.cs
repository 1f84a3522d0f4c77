/*
 * Runs the human player's health, damage, healing, pickups, timed buffs and respawn in a match
 * against bots, writing no values directly on LocalPlayer. Every health, armor, position or
 * loadout change is built as ServerToLocalPlayer actions in an UpdateLocalPlayerActions batch and
 * handed to the sibling LocalPlayer through ProcessUpdateLocalPlayerActions. ApplyDamage also
 * reports kills, deaths and assists to AiScoreManager, and HealthRegen resumes only after the time
 * since the last hit reaches the regen delay. Buff pickups start coroutines that ResetBuffRoutines
 * stops. Awake must run first, because every member reads localPlayer.
 */
using Vector3 = UnityEngine.Vector3;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.Math;

namespace ZALDATEC
{
    public class AiLocalPlayer : MonoBehaviour,ILivingEntity, IShootableObject, IEntity, IHealth
    {
        /// <summary>
        /// Sibling LocalPlayer component fetched in Awake; it owns the actual health, armor,
        /// weapons and camera state read here.
        /// </summary>
        private LocalPlayer localPlayer;
        /// <summary>
        /// Handle of the AmpBuff coroutine for the current buff, kept so ResetBuffRoutines can stop
        /// it.
        /// </summary>
        Coroutine buffRoutine;
        Coroutine ammoBuffRoutine;
        /// <summary>
        /// Bots to name in the next pwn message; PlayPwn reads and then clears it.
        /// </summary>
        List<LocalBotPlayer> playersBeingPwnd = new List<LocalBotPlayer>();
        float previousHealth;
        /// <summary>
        /// Seconds since the last hit. ApplyDamage sets it to 0 and HealthRegen raises it, so regen
        /// waits for HealthRegenDelay after each hit.
        /// </summary>
        float timeSinceLastDamageTaken;
        /// <summary>
        /// Healing still owed below one whole point, always in the range 0 to under 1 because only
        /// the fractional part of a positive amount is stored.
        /// </summary>
        float regenRemainder;
        public int id { get; set; }
        public int gameRoundObjectIndex { get; set; }
        public EntityType entityType
        {
            get { return EntityType.Player; }
        }
        public Vector3 position
        {
            get { return this.transform.position; }
            set { this.transform.position = value; }
        }
        public event EntityEvent entityEvent;

        /// <summary>
        /// Forwards to LocalPlayer, so it matches the state applied by the last processed Killed or
        /// Respawned action.
        /// </summary>
        public bool IsDead 
        {
            get { return localPlayer.IsDead; }
        }

        public int currentHealth 
        {
            get { return localPlayer.Health; }
        }

        public void TakeDamage(int amount)
        {
            ApplyDamage(amount);
        }

        public void TakeDamage(int amount, Vector3 hitPoint)
        {

        }

        public LocalPlayer GetLocalPlayer()
        {
            return localPlayer;
        }

        /// <summary>
        /// Crouching uses a separate radius, and the centre sits at the main camera's position, so
        /// the hit sphere follows the view height.
        /// </summary>
        public Sphere GetHeadshotSphere()
        {
            Sphere head = new Sphere();

            if (localPlayer.characterMotor.IsCrouching)
            {
                head.Radius = GlobalGameData.Data.GameSettings.Player.HeadSphereCrouchRadius;
            }
            else
            {
                head.Radius = GlobalGameData.Data.GameSettings.Player.HeadSphereRadius;
            }
            head.Center = localPlayer.MainCamera.transform.position.ToTwitchVector();
            return head;
        }

        /// <summary>
        /// Centre is the transform position raised by half the standing or crouched capsule height,
        /// with a radius matching the stance.
        /// </summary>
        public Sphere GetNutshotSphere()
        {
            Sphere head = new Sphere();
            float capsuleHeightOffset;

            if (localPlayer.characterMotor.IsCrouching)
            {
                head.Radius = GlobalGameData.Data.GameSettings.Player.NutSphereCrouchRadius;
                capsuleHeightOffset = GlobalGameData.Data.GameSettings.Player.CapsuleCrouchHeight * 0.5f;
            }
            else
            {
                head.Radius = GlobalGameData.Data.GameSettings.Player.NutSphereRadius;
                capsuleHeightOffset = (GlobalGameData.Data.GameSettings.Player.CapsuleHeight * 0.5f);
            }
            Vector3 nutShotPos = position + Vector3.up * capsuleHeightOffset;
            head.Center = nutShotPos.ToTwitchVector();
            return head;
        }

        public void Targeted()
        {

        }

        public bool CanReceiveDecals()
        {
            return false;
        }

        public bool CanBeHitByBullet()
        {
            return !localPlayer.IsDead;
        }

        /// <summary>
        /// Bullets pass their weapon flags through, so headshot, nutshot and backstab bits reach
        /// the damage flags.
        /// </summary>
        public void HitByBullet(Vector3 pos, int damage, WeaponFireFlags flags = 0, ILivingEntity attacker = null, string weaponid = "")
        {
            ApplyDamage(damage, flags, attacker, weaponid);
        }

        public bool CanBeHitByExplosion()
        {
            return !localPlayer.IsDead;
        }

        public void HitByExplosion(int damage, ILivingEntity attacker = null, string weaponid = "")
        {
            // Explosions pass no weapon flags, so their damage never counts as a headshot, nutshot
            // or backstab.
            ApplyDamage(damage, 0, attacker, weaponid);
        }

        public bool CanBeHitByMelee()
        {
            return !localPlayer.IsDead;
        }

        /// <summary>
        /// Melee with no attacker or from this player itself is ignored, so the player can never
        /// melee themselves.
        /// </summary>
        public void HitByMelee(int damage, WeaponFireFlags flags = 0, ILivingEntity attacker = null, string weaponid = "")
        {
            if (attacker != null)
            {
                if (attacker != (ILivingEntity)this)
                {
                    ApplyDamage(damage, flags, attacker, weaponid);
                }
            }
        }

        /// <summary>
        /// Does nothing while the scene makes the player invulnerable, outside a live round, or
        /// once dead. Otherwise armor absorbs damage first and health takes the overflow, then a
        /// Killed or DamageTaken action plus a ChangeHealthAndArmor action go to LocalPlayer in one
        /// batch, followed by hit feedback and scoring.
        /// </summary>
        public void ApplyDamage(int damage, WeaponFireFlags flags = 0, ILivingEntity attacker = null, string weaponid = "")
        {
            if (AiSceneManager.Instance.PlayerIsInvulnerable == true)
                return;

            if (GameSession.Instance.CurrentRoundState != RoundState.StateEnum.Live)
                return;

            if (localPlayer.IsDead)
                return;

			// Maps each set WeaponFireFlags bit to the matching DamageFlags bit; other flags are
			// dropped.
			DamageFlags dmgFlags = 0;
			if ((flags & WeaponFireFlags.Backstab) > 0)
				dmgFlags |= DamageFlags.Backstab;
            if ((flags & WeaponFireFlags.Headshot) > 0)
				dmgFlags |= DamageFlags.Headshot;
            if ((flags & WeaponFireFlags.Nutshot) > 0)
				dmgFlags |= DamageFlags.Nutshot;

			int armor = localPlayer.Armor;
			int health = localPlayer.Health;
            // reduce armor by same amount damaged to health, and recalculate
            armor -= damage;
			// A negative armor value is the damage left over. With armor 30, health 100 and damage
			// 50, armor becomes -20, so health drops to 80 and armor is set to 0. With armor 60
			// the same hit leaves armor at 10 and health at 100.
			if (armor < 0)
			{
				health -= -armor;
				armor = 0;
			}

            // Clamped so a hit larger than the remaining health still ends at exactly 0, which the
            // kill checks below compare against.
            if (health <= 0)
                health = 0;

			previousHealth = health;

            //create update action for player
            UpdateLocalPlayerActions playerUpdate = new UpdateLocalPlayerActions();
            ServerToLocalPlayer.ActionItem action;
            if (health == 0) //take killed damage
            {
                dmgFlags |= DamageFlags.Killed;
                action = new ServerToLocalPlayer.Killed(localPlayer.ServerId, null, dmgFlags, 5f);

                // The handler is copied to a local first so it cannot become null between the
                // check and the call.
                EntityEvent entityEvent = this.entityEvent;
                if (entityEvent != null)
                    entityEvent(this, EntityEventType.Killed);

                // With no attacker the death is recorded with -1 as the killer id.
                if (attacker == null) // Suicide
                {
                    AiScoreManager.Instance.UpdateScoreBoardDeaths(localPlayer.ServerId, -1);
                }
                
                // Only in a TD session the kill feed gets a PlayerKilled message; with no attacker
                // the player is named as their own killer.
                if (GameSession.Instance.IsTdAISession)
                {
                    PlayerKilled playerKilledMsg = new PlayerKilled();

                    if (attacker != null)
                    {
                        LocalBotPlayer attackerLP = attacker.gameObject.GetComponent<LocalBotPlayer>();
                        attackerLP = attacker.gameObject.GetComponent<LocalBotPlayer>();
                        playerKilledMsg.DeadPlayerId = localPlayer.ServerId;
                        playerKilledMsg.KillerPlayerId = attackerLP.ServerId;
                        playerKilledMsg.KillingWeaponId = string.Empty;
                    }
                    else
                    {
                        playerKilledMsg.DeadPlayerId = localPlayer.ServerId;
                        playerKilledMsg.KillerPlayerId = localPlayer.ServerId;
                        playerKilledMsg.KillingWeaponId = string.Empty;
                    }

                    SessionUIRoot.Instance.OnEventPlayerKilled(playerKilledMsg);
                }
            }
            else //take normal damage
            {
                action = new ServerToLocalPlayer.DamageTaken(dmgFlags, (byte)damage, localPlayer.ServerId, WeaponSlots.Primary);
            }
			// The damage or kill action is added before ChangeHealthAndArmor, so LocalPlayer
			// processes them in that order within one batch.
			playerUpdate.Actions.Add(action);
			playerUpdate.Actions.Add(new ServerToLocalPlayer.ChangeHealthAndArmor((short)health, 100, (short)armor));
			
			localPlayer.ProcessUpdateLocalPlayerActions(playerUpdate);

			// Needs the attacker to carry a LocalBotPlayer component, which supplies the direction
			// indicator, the slowdown settings and the killer id for scoring.
			if (attacker != null)
			{
				LocalBotPlayer bot = attacker.gameObject.GetComponent<LocalBotPlayer>();
			
				localPlayer.Ai_DamageEffect.ShowDamageIndicator(attacker.gameObject.transform, damage);

				// Damage Slow Down
                WeaponSlots attackerSlot = bot.CurrentWeaponSlot;
                LocalBotWeapon attackerWpn = bot.GetWeaponInSlot(attackerSlot);
				if(attackerWpn != null)
				{
					// Slowdown strength and length come from the attacker's current weapon, so
					// each weapon slows the player differently.
					float dmgAmount = attackerWpn.Settings.DamageSlowdownMultiplier.GetValue();
					float dmgDuration = attackerWpn.Settings.DamageSlowdownDuration.GetValue();
					localPlayer.characterMotor.DoImpactSlowdown(dmgAmount, dmgDuration);
				}
				else
				{
					Debug.LogError("Got a weird loadout slot during take damage: " + attackerSlot);
				}
				// A kill credits the bot and records the death; a non-lethal hit starts an assist
				// check for that bot instead.
				if(health == 0)
                {
                    AiScoreManager.Instance.UpdateScoreBoardKills(bot.ServerId, localPlayer.ServerId, GameplayAwardCodes.Basic, dmgFlags);
                    AiScoreManager.Instance.UpdateScoreBoardDeaths(localPlayer.ServerId, bot.ServerId);
                }
                else
				{
					AiScoreManager.Instance.StartAssistChecker(localPlayer.ServerId, bot.ServerId);
				}
			}
			else if (health == 0)
			{
                AiScoreManager.Instance.UpdateScoreBoardKills(localPlayer.ServerId, localPlayer.ServerId, GameplayAwardCodes.NONE, 0);
			}
            // Restarts the regen delay after every hit that got past the guards at the top.
            timeSinceLastDamageTaken = 0f;

        }

        /// <summary>
        /// Returns the same list instance, so items callers add are the ones PlayPwn will name.
        /// </summary>
        public List<LocalBotPlayer> GetPlayersBeeingPwndList
        {
            get { return playersBeingPwnd; }
        }

        /// <summary>
        /// Order matters: localPlayer must be set before SetInitialHealthValues and the scoreboard
        /// entry, which both read it.
        /// </summary>
        void Awake() 
        {
            CharacterController controller = this.GetComponent<CharacterController>();
            localPlayer = this.GetComponent<LocalPlayer>(); 
            SetInitialHealthValues();
            AiSceneManager.Instance.RegisterEntity(this);

            AiScoreManager.Instance.AddPlayerToScoreBoard(localPlayer.ServerId, ProfileManager.Profile.AccountId, localPlayer.Team, true);

            localPlayer.PrimaryWeapon.SetupClipReset();
            localPlayer.SecondaryWeapon.SetupClipReset();
        }

        /// <summary>
        /// Sends full health of 100 with 0 armor through the normal action path, so LocalPlayer
        /// sees it like any other change.
        /// </summary>
        public void SetInitialHealthValues()
        {
            UpdateLocalPlayerActions playerUpdate = new UpdateLocalPlayerActions();
            playerUpdate.Actions.Add(new ServerToLocalPlayer.ChangeHealthAndArmor(100, 100, 0));

            localPlayer.ProcessUpdateLocalPlayerActions(playerUpdate);

            previousHealth = 100f;
        }

        /// <summary>
        /// Clears buffs first, then queues zero velocity, full health with no armor, the spawn
        /// position and facing, the profile's four-slot loadout and the Respawned action in one
        /// batch, so LocalPlayer applies them together.
        /// </summary>
        IEnumerator Respawn(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            ResetBuffRoutines();

            //create update action for player
            UpdateLocalPlayerActions playerUpdate = new UpdateLocalPlayerActions();
            playerUpdate.Actions.Add(new ServerToLocalPlayer.ApplyVelocity(Vector3.zero.ToTwitchVector()));
            playerUpdate.Actions.Add(new ServerToLocalPlayer.ChangeHealthAndArmor(100, 100, 0));

            previousHealth = 100f;

            SO_PlayerSpawn spawnLoc;
            // TD sessions take spawn points from the TD spawner; other sessions take the scene
            // manager's next spawn location.
            if (GameSession.Instance.IsTdAISession)
            {
                spawnLoc = AiTdSessionSpawner.Instance.GetPlayerSpawnLocation();
            }
            else
            {
                spawnLoc = AiSceneManager.Instance.GetNextSpawnLocation();
            }
            
            playerUpdate.Actions.Add(new ServerToLocalPlayer.PositionSync(spawnLoc.transform.position.ToTwitchVector(), spawnLoc.transform.forward.ToTwitchVector(), 0));

            // Primary, secondary, melee and grenade IDs from the profile loadout are added in that
            // order to one loadout message.
            PlayerWeaponLoadoutData weaponLoadOut = new PlayerWeaponLoadoutData();

            PlayerWeaponData weaponData = AiSceneManager.Instance.GetPlayerWeaponData(ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
            AiSceneManager.Instance.AddToWeaponLoadOutData(weaponData, weaponLoadOut);

            weaponData = AiSceneManager.Instance.GetPlayerWeaponData(ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID);
            AiSceneManager.Instance.AddToWeaponLoadOutData(weaponData, weaponLoadOut);

            weaponData = AiSceneManager.Instance.GetPlayerWeaponData(ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID);
            AiSceneManager.Instance.AddToWeaponLoadOutData(weaponData, weaponLoadOut);
            
            weaponData = AiSceneManager.Instance.GetPlayerWeaponData(ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID);
            AiSceneManager.Instance.AddToWeaponLoadOutData(weaponData, weaponLoadOut);

            playerUpdate.Actions.Add(new ServerToLocalPlayer.ChangeWeaponLoadout(weaponLoadOut));

            AiBot bot = null;
            for (int i = 0; i < AiSceneManager.Instance.AgentEntities.Count; i++)
            {
                bot = AiSceneManager.Instance.AgentEntities[i];
            }
            //add respawn action
            playerUpdate.Actions.Add(new ServerToLocalPlayer.Respawned());

            localPlayer.ProcessUpdateLocalPlayerActions(playerUpdate);

            // Clip positions and full ammo are reset after the batch, once the new loadout is in
            // place.
            localPlayer.PrimaryWeapon.ResetWeaponClipPos();
            localPlayer.SecondaryWeapon.ResetWeaponClipPos();

            localPlayer.FullAmmo = true;

            EntityEvent entityEvent = this.entityEvent;
            if (entityEvent != null)
                entityEvent(this, EntityEventType.Respawned);
        }

        /// <summary>
        /// Only a dead player gets a respawn; calls while alive are ignored.
        /// </summary>
        public void RespawnRequested(float respawnTime)
        {
            if (IsDead)
                StartCoroutine(Respawn(respawnTime));
        }

        /// <summary>
        /// Blame text depends on how many bots are listed: 0 gives "nobody", 1 gives that player's
        /// name, and 2 or more give a localized string with the count. Zoom, reticle and reload are
        /// cancelled before the pwn view starts, and the list is cleared afterwards.
        /// </summary>
        public void PlayPwn(LocalBotPlayer player)
        {
            if (IsDead)
            {
                Debug.LogWarning("Trying to pwn while dead, uh oh");
                return;
            }
            string pwnID = ProfileManager.Profile.PWNs.Loadout.ActivePwn;
            float lifetime = GlobalGameData.Data.GetPwnByID(pwnID).Duration;

            //formulate pwn text
            int count = playersBeingPwnd.Count;
            string whoPwnd = "nobody";

            if (count > 0)
            {
                if (count > 1)
                {
                    whoPwnd = LocDataManager.FormatString(LocStrings.PwnBlameMultiple, count.ToString());
                }
                else
                {
                    whoPwnd = GameSession.Instance.GetPlayerName(playersBeingPwnd[0].ServerId);
                }
            }

            localPlayer.Ai_damageOutOfZoom = true;
            localPlayer.Ai_IsZooming = false;
            localPlayer.MainCamera.fieldOfView = localPlayer.CalculateDefaultMainCameraFOV();
            localPlayer.GunCamera.fieldOfView = localPlayer.CalculateDefaultGunCameraFOV();
            localPlayer.EquippedWeapon.Reticle.IsVisible = false;
            localPlayer.PlayerAnimation.StopReload();

            localPlayer.ThirdPersonViewer.StartPwnView(pwnID, lifetime, localPlayer.Ai_defaultCameraPos, whoPwnd);
            playersBeingPwnd.Clear();
        }

        /// <summary>
        /// Adds a fixed 0.05 to the timer per call, so the delay and rate work in seconds only if
        /// it is called every 0.05 seconds. Healing happens only when alive, in a live round, below
        /// full health and past the delay. With a rate of 10, each call adds 0.5: the first heals 0
        /// and carries 0.5, the second reaches 1.0 and heals 1 point.
        /// </summary>
        public void HealthRegen()
        {
            timeSinceLastDamageTaken += 0.05f;
            float regenRate = localPlayer.Settings.HealthRegenRate.GetValue();
            float regenDelay = localPlayer.Settings.HealthRegenDelay.GetValue();
            if (!IsDead && GameSession.Instance.CurrentRoundState == RoundState.StateEnum.Live)
            {
                if (localPlayer.Health < localPlayer.FullHealth)
                {
                    if (timeSinceLastDamageTaken >= regenDelay)
                    {
                        // ApplyHealing truncates the amount with an int cast, so the fractional
                        // part is carried over to the next call.
                        float amount = regenRate * 0.05f + regenRemainder;
                        if (amount > 0)
                        {
                            regenRemainder = amount - (int)amount;
                            UpdateLocalPlayerActions playerUpdate = new UpdateLocalPlayerActions();
                            playerUpdate.Actions.Add(new ServerToLocalPlayer.ChangeHealthAndArmor((short)ApplyHealing(amount), (short)localPlayer.FullHealth, (short)localPlayer.Armor));
                            localPlayer.ProcessUpdateLocalPlayerActions(playerUpdate);
                            previousHealth = localPlayer.Health;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the new health rather than applying it: the amount is truncated and added, then
        /// capped at FullHealth. With health 95, full health 100 and amount 12.7, 95 + 12 gives
        /// 107, capped to 100.
        /// </summary>
        public int ApplyHealing(float amount)
        {
            int maxAppliedHP = localPlayer.Health + (int)amount;
            if (maxAppliedHP > localPlayer.FullHealth)
                maxAppliedHP = localPlayer.FullHealth;
            return maxAppliedHP;
        }

        /// <summary>
        /// Same as ApplyHealing for armor, with the cap fixed at 100.
        /// </summary>
        public int ApplyArmor(float amount)
        {
            int maxAppliedHP = localPlayer.Armor + (int)amount;
            if (maxAppliedHP > 100)
                maxAppliedHP = 100;
            return maxAppliedHP;
        }

        /// <summary>
        /// Returns true when health was below full and the pickup was used, and false with no
        /// change when health is already full.
        /// </summary>
        public bool AddHealthFromPickup(SO_HealthSpawner healtSpawner)
        {
            if (localPlayer.Health < localPlayer.FullHealth)
            {
                UpdateLocalPlayerActions playerUpdate = new UpdateLocalPlayerActions();
                playerUpdate.Actions.Add(new ServerToLocalPlayer.ChangeHealthAndArmor((short)ApplyHealing(healtSpawner.HealthAmount), (short)localPlayer.FullHealth, (short)localPlayer.Armor));
                localPlayer.ProcessUpdateLocalPlayerActions(playerUpdate);
                previousHealth = localPlayer.Health;
                healtSpawner.Imposter.GetComponent<PickupImposter>().PlaySound(CommonEffects.Pickup);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used only when ammo is not already full; it sets the FullAmmo flag instead of adding
        /// rounds.
        /// </summary>
        public bool AddAmmoFromPickup(SO_AmmoSpawner ammoSpawner)
        {
            if (!localPlayer.FullAmmo)
            {
                ammoSpawner.Imposter.GetComponent<PickupImposter>().PlaySound(CommonEffects.Pickup);
                localPlayer.FullAmmo = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false without changes once armor is at 100; otherwise raises armor by the pickup
        /// amount, capped at 100.
        /// </summary>
        public bool AddArmorFromPickup(SO_ArmorSpawner armorSpawner)
        {
            if (localPlayer.Armor < 100)
            {
                UpdateLocalPlayerActions playerUpdate = new UpdateLocalPlayerActions();
                playerUpdate.Actions.Add(new ServerToLocalPlayer.ChangeHealthAndArmor((short)localPlayer.Health, (short)localPlayer.FullHealth, (short)ApplyArmor(armorSpawner.ArmorAmount)));
                localPlayer.ProcessUpdateLocalPlayerActions(playerUpdate);
                armorSpawner.Imposter.GetComponent<PickupImposter>().PlaySound(CommonEffects.Pickup);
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
		/// Removes every active buff first, so only the new buff stays active. The name picks the
		/// buff id and a 15 or 25 second expiry in server milliseconds. The buff goes to
		/// LocalPlayer only if this entity's id equals the player's ServerId. AmmoRegen also starts
		/// RefillAmmoBuff, and AmpBuff is started after the branch to remove the buff when it
		/// expires.
		/// </summary>
		public void AddBuffPowerupFromPickup(SO_BuffPowerupSpawner buffPowerupSpawner)
		{
			ResetBuffRoutines();
			ApplyPlayerBuff buff = new ApplyPlayerBuff();

			if(buffPowerupSpawner.BuffName == "HealthRegen")
			{
				buff.BuffId = 203;
				buff.PlayerId = id;
				buff.ExpireTime = GameSession.Instance.ServerTimeInMS + 15000;

				if (localPlayer != null && buff.PlayerId == localPlayer.ServerId)
				{
					buffPowerupSpawner.Imposter.GetComponent<PickupImposter>().PlaySound(CommonEffects.Pickup);
					localPlayer.Buffs.ProcessApplyPlayerBuff(buff, false); // false to indicate that this is the local player
				}
				SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed(buff.PlayerId, buff.BuffId);
			}
			else if (buffPowerupSpawner.BuffName == "DamageAmp")
			{
				buff.BuffId = 201;
				buff.PlayerId = id;
				buff.ExpireTime = GameSession.Instance.ServerTimeInMS + 25000;

				if (localPlayer != null && buff.PlayerId == localPlayer.ServerId)
				{
					buffPowerupSpawner.Imposter.GetComponent<PickupImposter>().PlaySound(CommonEffects.Pickup);
					localPlayer.Buffs.ProcessApplyPlayerBuff(buff, false); // false to indicate that this is the local player
				}
				SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed(buff.PlayerId, buff.BuffId);
			}
			else if (buffPowerupSpawner.BuffName == "MovementAmp")
			{
				buff.BuffId = 202;
				buff.PlayerId = id;
				buff.ExpireTime = GameSession.Instance.ServerTimeInMS + 25000;

				if (localPlayer != null && buff.PlayerId == localPlayer.ServerId)
				{
					buffPowerupSpawner.Imposter.GetComponent<PickupImposter>().PlaySound(CommonEffects.Pickup);
					localPlayer.Buffs.ProcessApplyPlayerBuff(buff, false); // false to indicate that this is the local player
				}
				SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed(buff.PlayerId, buff.BuffId);
			}
			else if (buffPowerupSpawner.BuffName == "AmmoRegen")
			{
				buff.BuffId = 204;
				buff.PlayerId = id;
				buff.ExpireTime = GameSession.Instance.ServerTimeInMS + 15000;

				if (localPlayer != null && buff.PlayerId == localPlayer.ServerId)
				{
					buffPowerupSpawner.Imposter.GetComponent<PickupImposter>().PlaySound(CommonEffects.Pickup);
					localPlayer.Buffs.ProcessApplyPlayerBuff(buff, false); // false to indicate that this is the local player
				}
				ammoBuffRoutine = StartCoroutine(RefillAmmoBuff(buff));
				SessionUIRoot.Instance.KillFeedDisplay.AddPickupFeed(buff.PlayerId, buff.BuffId);
			}
			buffRoutine = StartCoroutine(AmpBuff(buff));
		}
		/// <summary>
		/// Sets FullAmmo again every frame while the buff id stays in ActiveBuffs, then clears it
		/// once the buff is gone.
		/// </summary>
		IEnumerator RefillAmmoBuff(ApplyPlayerBuff buff)
		{
			while(localPlayer.Buffs.ActiveBuffs.ContainsKey(buff.BuffId))
			{
				localPlayer.FullAmmo = true;
				yield return null;
			}
			localPlayer.FullAmmo = false;
		}
		/// <summary>
		/// The remaining milliseconds are turned into whole seconds by integer division, so 15500
		/// ms waits 15 s. The buff is then removed from LocalPlayer and the UI is told.
		/// </summary>
		IEnumerator AmpBuff(ApplyPlayerBuff buff)
		{
			int expireTime = ((buff.ExpireTime - GameSession.Instance.ServerTimeInMS) / 1000);
			yield return new WaitForSeconds(expireTime);
			RemovePlayerBuff removeBuff = new RemovePlayerBuff();
			removeBuff.BuffId = buff.BuffId;
			localPlayer.Buffs.ProcessRemovePlayerBuff(removeBuff, true);
			PlayerBuff pBuff = new PlayerBuff();
			pBuff.Id = buff.BuffId;
			SessionUIRoot.Instance.OnLocalPlayerRemoveBuff(pBuff);
		}
		void ResetBuffRoutines()
		{
			// The keys are copied first, so the loop does not enumerate ActiveBuffs while
			// ProcessRemovePlayerBuff may change it.
			List<short> keyList = new List<short>(localPlayer.Buffs.ActiveBuffs.Keys);
			for (int i = 0; i < keyList.Count; i++)
			{
				RemovePlayerBuff removeBuff = new RemovePlayerBuff();
				removeBuff.BuffId = keyList[i];
				localPlayer.Buffs.ProcessRemovePlayerBuff(removeBuff, true);
				PlayerBuff pBuff = new PlayerBuff();
				pBuff.Id = removeBuff.BuffId;
				SessionUIRoot.Instance.OnLocalPlayerRemoveBuff(pBuff);
			}

			// Both coroutines are stopped and their handles cleared, so an old buff timer cannot
			// remove a newer buff later.
			if (buffRoutine != null)
				StopCoroutine(buffRoutine);

			if(ammoBuffRoutine != null)
				StopCoroutine(ammoBuffRoutine);
			buffRoutine = null;
			ammoBuffRoutine = null;
		}

		/// <summary>
		/// Starts a respawn with no delay even when the player is alive, unlike RespawnRequested.
		/// </summary>
		public void OnRoundStart()
        {
            localPlayer.OnRoundStart();
            StartCoroutine(Respawn(0f));
        }

        public void OnRoundEnd()
        {
            localPlayer.OnRoundEnd();
        }


        #region IEntity

        /// <summary>
        /// Explicit IEntity implementation returning this component's own GameObject.
        /// </summary>
        GameObject IEntity.gameObject
        {
            get { return this.gameObject; }
        }

        #endregion

    }    
}
