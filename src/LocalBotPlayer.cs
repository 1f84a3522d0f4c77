/*
 * Keeps the client-side state of an AI-controlled bot in step with the game. CreateBot reads a
 * configuration, InitializeBot and SpawnBot reset the bot from it, and two message handlers apply
 * incoming actions and per-tick state to its animation, sound, weapons and visibility. Every kind
 * of hit goes through ApplyDamage, which drops friendly fire, takes damage from armor before
 * health, and on a kill records the score and tells the AI components. Stat values come from an
 * augmented settings object that collects augments from the five weapon slots, the skills and the
 * active buffs; its caches are rebuilt whenever buffs or the loadout change. The last received
 * PlayerFlags (lastFlags) are shared state used by crouch checks, game-state conditions, hit
 * spheres and the jump, sprint and reload sound transitions.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToRemotePlayer;
using ZALDATEC;

/// <summary>
/// This is a class that contains runtime data for players in the game. Is a MonoBehaviour, but not for serialization.
/// </summary>
public partial class LocalBotPlayer : Player, IMinimapController
{
    /// <summary>
    /// Static, so one dictionary serves every bot. It maps a pwn id to its sound and is filled by
    /// the load callbacks in SetPwnLoadout. The first sound stored for an id is kept, and later
    /// loads of the same id are ignored.
    /// </summary>
    private static Dictionary<string, AudioItem> cachedPwnSounds = new Dictionary<string, AudioItem>();

    public CapsuleCollider CapsuleCollider 
    {
        get { return _capsuleCollider; }
    }

    /// <summary>
    /// Set from outside this class. IsVisibleOnMinimap compares it with Time.time to keep a bot
    /// that has just fired on the enemy minimap.
    /// </summary>
    public float LastTimeShotFired
    {
        get { return lastTimeShotFired; }
        set { lastTimeShotFired = value; }
    }
    
    public override bool IsVisible
    {
        get { return isVisible; }
        // Hiding the bot also disables its collider, so a hidden bot can't be hit and doesn't
        // block anything. The early return skips toggling the renderer, collider and weapon
        // effects when the value hasn't changed.
        protected set 
        {
            if (isVisible == value)
            {
                return;
            }
            
            isVisible = value;
            CharacterMesh.enabled = isVisible;
            GetComponent<Collider>().enabled = isVisible;
            
            if (EquippedWeapon != null && EquippedWeapon.WeaponFx != null)
            {
                EquippedWeapon.WeaponFx.IsVisible = isVisible;
            }
        }
    }

    public bool IsCrouching
    {
        // Masks the crouch bit out of the flags from the most recent state message. The value can
        // therefore lag the bot's real pose by one message.
        get { return ((ushort)lastFlags & (ushort)PlayerFlags.Crouching) == (ushort)PlayerFlags.Crouching; }
    }

    public BotPlayerAnimation AnimationComponent
    {
        get { return this.animationComponent; }
    }

    public LocalBotWeapon EquippedWeapon
    {
        // Worked out from CurrentWeaponSlot on every access rather than stored. It is null
        // whenever that slot is empty, which is why most callers check it first.
        get { return GetWeaponInSlot(this.CurrentWeaponSlot); }
    }

    /// <summary>
    /// Maps a slot to its weapon field. Any slot value outside the five handled cases gives null.
    /// </summary>
    public LocalBotWeapon GetWeaponInSlot(WeaponSlots slot)
    {
        switch (slot)
        {
            case WeaponSlots.Primary:
                return PrimaryWeapon;
            case WeaponSlots.Secondary:
                return SecondaryWeapon;
            case WeaponSlots.Melee:
                return MeleeWeapon;
            case WeaponSlots.Grenade:
                return GrenadeWeapon;
            case WeaponSlots.Special:
                return SpecialWeapon;
        }
        
        return null;
    }

    /// <summary>
    /// Sets default silhouette and minimap colours and widths. Both history sets are created with
    /// 50 as their argument; they are used later to snap the position and to interpolate the look
    /// direction when the bot is killed.
    /// </summary>
    public LocalBotPlayer()
        : base()
    {
        this.latestBotState = new UpdateLocalBotState();
        this.EnemySilhouetteColor = Color.red;
        this.EnemySilhouetteWidth = 0.5f;
        this.FriendlySilhouetteColor = Color.blue;
        this.FriendlySilhouetteWidth = 0.35f;
        this.usingDefaultMaterials = true;
        this.EnemyMinimapColor = Color.red;
        this.FriendlyMinimapColor = Color.blue;

        this.animatorSpeed = 1f;
        this.PositionHistory = new Vector3HistorySet(50);
        this.LookAtHistory = new Vector3HistorySet(50);
        this.currentPosition = Twitch.Math.Vector3.Zero;
        this.currentDirection = Twitch.Math.Vector3.Forward;
    }

    /// <summary>
    /// The order matters. Buffs must exist before Settings, because the augment callback passed to
    /// Settings reads Buffs.ActiveBuffs. The mesh loader must be added before BuildEffectMaterials,
    /// because that method checks IsLoading, which reads the loader.
    /// </summary>
    public void Awake()
    {
        _bot = GetComponent<IAgent>();
        _aiBot = GetComponent<AiBot>();
        HostileLayer = gameObject.layer;
        RagdollLayer = LayerMask.NameToLayer("Ragdoll");
        WeaponLayer = LayerMask.NameToLayer("Default");
        Buffs = new PlayerBuffsManager(this);
        Buffs.BuffApplied += HandleBuffApplied;
        Buffs.BuffRemoved += HandleBuffRemoved;
        // Settings gets two callbacks: CollectPlayerAugments supplies the augments, and
        // EvaluateGameStateCondition answers the conditions those augments depend on. Resetting
        // the cache right away means no stale values are used.
        Settings = new AugmentedPlayerSettings(CollectPlayerAugments, EvaluateGameStateCondition);
        Settings.ResetAugmentCache();

        this.Settings_Cached = new CachedAugmentedBotSettings(this.Settings);

        animationComponent = GetComponent<BotPlayerAnimation>();
        // Of all child skinned meshes, takes the one with the most bones as the character body.
        // defaultMaterials is a clone, so later material swaps on the renderer leave this array
        // untouched.
        CharacterMesh = GetComponentsInChildren<SkinnedMeshRenderer>().OrderByDescending(o => o.bones.Length).FirstOrDefault();
        
        defaultMaterials = (Material[])CharacterMesh.sharedMaterials.Clone();
        SpineTransform = transform.Find("C_RobotBase/Bip01");
        UpdateCapsule();
        
        JumpClip = JumpSound.GetComponent<AudioSource>().clip;
        LandSound = AudioItem.FuckItIGiveUp(LandSound, this.transform);
        SprintSound = AudioItem.FuckItIGiveUp(SprintSound, this.transform);
        FootstepsSound = AudioItem.FuckItIGiveUp(FootstepsSound, this.transform);
        
        //Buff Effect Manager created
        GameObject buffEffectManagerObject = (GameObject)Instantiate(ResourceBundle.Load("Prefabs/Server Objects/Players/PlayerBuffEffects"), Vector3.zero, new Quaternion(0, 0, 0, 1));
        buffEffectManagerObject.transform.parent = this.transform;
        buffEffectManagerObject.transform.localPosition = new Vector3();
        BuffEffectManager = buffEffectManagerObject.GetComponent<PlayerBuffEffectManager>();
        BuffEffectManager.Init(this);
        
        this.MeshLoader = this.gameObject.AddComponent<BotPlayerMeshLazyLoader>();
        
        this.BuildEffectMaterials();
        this.movementSound = this.gameObject.AddComponent<AdvancedMovementSounds>();
    }
    
    
    /// <summary>
    /// Destroys the nameplate object and tells the session UI that the bot is gone. Any Imposter
    /// children are detached rather than destroyed along with this object.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Nameplate != null)
        {
            GameObject.Destroy(Nameplate.gameObject);
            Nameplate = null;
        }
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerRemoved(this);
        Imposter[] imposters = this.transform.GetComponentsInChildren<Imposter>();
        foreach (Imposter imposter in imposters)
        {
            imposter.transform.parent = null;
        }
    }
    
    #region IDestructable Methods

    /// <summary>
    /// The bot can be hit by bullets, explosions and melee only while it is alive.
    /// </summary>
    public override bool CanBeHitByBullet()
    {
        return !IsDead;
    }

    /// <summary>
    /// The hit position is not used. All three hit kinds go to ApplyDamage, and an explosion passes
    /// no fire flags, so it can never count as a headshot or nutshot.
    /// </summary>
    public override void HitByBullet(Vector3 pos, int damage, WeaponFireFlags flags = WeaponFireFlags.None, ILivingEntity attacker = null, string weaponid = "")
    {
        ApplyDamage(damage, flags, attacker, weaponid);
    }

    public override bool CanBeHitByExplosion()
    {
        return !IsDead;
    }

    public override void HitByExplosion(int damage, ILivingEntity attacker = null, string weaponid = "")
    {
        ApplyDamage(damage, WeaponFireFlags.None, attacker, weaponid);
    }
    
    public override bool CanBeHitByMelee()
    {
        return !IsDead;
    }

    public override  void HitByMelee(int damage, WeaponFireFlags flags = WeaponFireFlags.None, ILivingEntity attacker = null, string weaponid = "")
    {
        ApplyDamage(damage, flags, attacker, weaponid);
    }

    /// <summary>
    /// Kills the bot without an attacker and without any score update. It does nothing when health
    /// is already zero or the round isn't in the Started state, so calling it twice is harmless.
    /// OnDeath gets false.
    /// </summary>
    public void KillBotBySystem(string killer)
    {
        if (Health == 0)
        {
            return;
        }

        if (GameSession.Instance.CurrentRoundState != RoundState.StateEnum.Started)
        {
            return;
        }
        
        SetHealthAndArmor(0, 0);

        EnableRagdoll(true);

        _aiBot.BotMotor.GetCharacterController.enabled = false;

        _bot.OnDeath(false);

    }

    #endregion
    
    /// <summary>
    /// Does nothing once health is zero, so a dead bot takes no further damage or score changes.
    /// Hits outside a Started round are also ignored.
    /// </summary>
    public void ApplyDamage(int damage, WeaponFireFlags flags = WeaponFireFlags.None, ILivingEntity attacker = null, string weaponid = "")
    {
        
        if (Health == 0)
        {
            return;
        }

        if (GameSession.Instance.CurrentRoundState != RoundState.StateEnum.Started)
        {
            return;
        }

        // The flag checks run in order and each match overwrites the last. For example, flags with
        // both Headshot and Nutshot set give DamageFlags.Nutshot.
        DamageFlags dFlags = DamageFlags.None;

        if ((flags & WeaponFireFlags.Headshot) > 0)
        {
            dFlags = DamageFlags.Head;
        }
        
        if ((flags & WeaponFireFlags.Headshot_Helmet) > 0)
        {
            dFlags = DamageFlags.HardHat;
        }
        
        if ((flags & WeaponFireFlags.Nutshot) > 0)
        {
            dFlags = DamageFlags.Nutshot;
        }

        if (attacker == null)
        {
            // In the AI, attacker can be null when something like a trap or a timeout happens
            attacker = AiSceneManager.Instance.Player;
            // When the attacker is unknown, the hit is credited to the scene player. If the local
            // player has buff 201, the damage is doubled, so 30 becomes 60.
            if (LocalPlayer.Instance.Buffs.HasBuff(201))
            {
                damage = damage * 2;
            }
        }

        // friendly fire check
        if (attacker.entityType == EntityType.Agent)
        {
            // Friendly fire only applies when the bot is on a team. A hit from an agent or player
            // on the same team is dropped with no damage, sound or AI reaction. A bot with Team
            // None can be hurt by anyone.
            if (this.Team != TwitchTeams.None)
            {
                if (attacker.gameObject.GetComponent<AiBot>().BotPlayer.Team == this.Team)
                {
                    return;
                }
            }
        }
        else if (attacker.entityType == EntityType.Player)
        {
            if (this.Team != TwitchTeams.None)
            {
                if (attacker.gameObject.GetComponent<AiLocalPlayer>().GetLocalPlayer().Team == this.Team)
                {
                    return;
                }
            }
        }

        // Armor soaks damage first and the rest spills into health. For example, with armor 20,
        // health 100 and damage 50, armor goes to -30, so health drops by 30 to 70 and armor
        // becomes 0. With damage 150, health goes to -30 and is clamped to 0.
        int newArmor = this.Armor;
        int newHealth = this.Health;

        newArmor -= damage;
        if (newArmor < 0f)
        {
            newHealth -= -newArmor;
            newArmor = 0;
        }

        if (newHealth <= 0f)
        {
            newHealth = 0;
        }

        // Goes through SetHealthAndArmor so the health UI updates at the same time as the values.
        SetHealthAndArmor(newHealth, newArmor);
        
       

        // attackerID is worked out again at each use below, always from the same attacker.
        int attackerID;

        // Health reads zero only if this hit killed the bot, because a bot that was already dead
        // returned at the top of the method.
        if (Health == 0)
        {
            // we are dead now.  let's set the flags and turn on the ragdoll
            dFlags |= DamageFlags.Dead;
            
            // For a weapon with a custom death animation, the ragdoll is not enabled. Instead the
            // weapon effects are hidden and the collider is turned off. Other weapons take the
            // default ragdoll path.
            if (this.AnimationComponent.CheckCustomDeath(weaponid))
            {
                // Peek at the weaponFX for custom animation / ragdoll play
                
                //Check for custom weapon death
                if (EquippedWeapon != null)
                {
                    if (EquippedWeapon.WeaponFx != null)
                    {
                        // Hide weaponfx for no ragdoll
                        EquippedWeapon.WeaponFx.IsVisible = false;
                        // Turn off character collider...
                        this.GetComponent<Collider>().enabled = false;
                    
                    
                    }
                }
                
                // ragdoll is turned off
                
            }
            else
            {
                // default behavior
                this.EnableRagdoll(true);
            }
            
            // bot controller -
            // turn it off so nothing local to the bot stops the ragdoll from operating
            _aiBot.BotMotor.GetCharacterController.enabled = false;
            
            // set the score board...
            if (attacker != null)
            {
                // The kill is always credited to the attacker's id. The victim's death is recorded
                // only in AI sessions.
                attackerID = this.GetCorrectAttackerID(attacker);
                AiScoreManager.Instance.UpdateScoreBoardKills(attackerID, this.ServerId, GameplayAwardCodes.Elimination, dFlags);

                if (GameSession.Instance.IsAISession)
                {
                    AiScoreManager.Instance.UpdateScoreBoardDeaths(this.ServerId, attackerID);
                }
            }
            else
            {
                // death with no attackerID
                if (GameSession.Instance.IsAISession)
                {
                    AiScoreManager.Instance.UpdateScoreBoardDeaths(this.ServerId, -1);
                }
            }

            // OnDeath gets whether this is an AI session.
            _bot.OnDeath(GameSession.Instance.IsAISession);

            // set the pwnify overlay for the victim
            attackerID = this.GetCorrectAttackerID(attacker);
            // If the scene player made the kill, outside IsTdAISession, the victim gets the pwn
            // overlay for 5.1 seconds and pwnableUntill is set to the same deadline.
            if (attackerID == AiSceneManager.Instance.Player.id && !GameSession.Instance.IsTdAISession)
            {
                // player was killed 
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(this, true, 5.1f);
                pwnableUntill = Time.time + 5.1f;
            }
        }
        else
        {
            // not dead, but hit...
            AiScoreManager.Instance.StartAssistChecker(this.ServerId, this.GetCorrectAttackerID(attacker));
        }
        
        // Runs for both killing and non-killing hits. Damage numbers are shown only when the
        // attacker's id equals the local player's server id.
        attackerID = this.GetCorrectAttackerID(attacker);
        if (attackerID == GameSession.Instance.LocalPlayer.ServerId)
        {
            LocalPlayer.Instance.DisplayDamageInflicted(this, damage, dFlags);
        }

        // The AI is told about every accepted hit, including the fatal one, after the score and UI
        // updates.
        this._aiBot.WeWereHit(attacker, damage);
    }

    /// <summary>
    /// Finds the attacker's id through a component chosen by entity type: a LocalBotPlayer for
    /// agents, or the local player behind AiLocalPlayer for players. Any other type gives -1, the
    /// same value used for deaths with no attacker.
    /// </summary>
    private int GetCorrectAttackerID(ILivingEntity attacker = null)
    {
        int attackerID = -1;
        
        if (attacker.entityType == EntityType.Agent)
        {
            return attackerID = attacker.gameObject.GetComponent<LocalBotPlayer>().ServerId;
            
        }
        else if (attacker.entityType == EntityType.Player)
        {
            return attackerID = attacker.gameObject.GetComponent<AiLocalPlayer>().GetLocalPlayer().ServerId;
        }
        
        return -1;
        
    }

    /// <summary>
    /// The one place in this class where a hit or kill changes health and armor, so the health UI
    /// always matches them.
    /// </summary>
    private void SetHealthAndArmor(int health, int armor)
    {
        Health = health;
        Armor = armor;
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerUpdateHealth(this);
    }

    #region Player Settings

    /// <summary>
    /// Called by Settings when it builds its cache. Adds augments from every non-null weapon, from
    /// each skill and from each active buff. Changes show up only after the cache is reset, which
    /// RebuildAugmentCaches does.
    /// </summary>
    private void CollectPlayerAugments(AugmentCache augments)
    {
        if (PrimaryWeapon != null)
        {
            PrimaryWeapon.GatherAugments(augments);
        }
        if (SecondaryWeapon != null)
        {
            SecondaryWeapon.GatherAugments(augments);
        }
        if (MeleeWeapon != null)
        {
            MeleeWeapon.GatherAugments(augments);
        }
        if (GrenadeWeapon != null)
        {
            GrenadeWeapon.GatherAugments(augments);
        }
        if (SpecialWeapon != null)
        {
            SpecialWeapon.GatherAugments(augments);
        }

        foreach (var skillId in Skills)
        {
            // A skill id of 0 is never looked up.
            if (skillId == 0)
            {
                continue;
            }

            SkillDefinition skill = GlobalGameData.Data.GetSkill(skillId);
            foreach (Augment augment in skill.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }

        foreach (var kvp in Buffs.ActiveBuffs)
        {
            BuffDefinition def = GlobalGameData.Data.GetBuff(kvp.Key);
            foreach (Augment augment in def.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }
    }

    /// <summary>
    /// Conditions on flags read lastFlags, so they reflect the latest state message rather than the
    /// current frame. Moving, Stopped, IsLocalPlayer and any unlisted code return false.
    /// </summary>
    public bool EvaluateGameStateCondition(GameStateCondition condition)
    {
        switch (condition.Code)
        {
            case GameStateConditionCodes.Always:
                return true;
            case GameStateConditionCodes.Jumping:
                return condition.CompareValue((lastFlags & PlayerFlags.Jumping) > 0);
            case GameStateConditionCodes.Crouching:
                return condition.CompareValue((lastFlags & PlayerFlags.Crouching) > 0);
            case GameStateConditionCodes.Jamming:
                return condition.CompareValue((lastFlags & PlayerFlags.Jammed) > 0);
            case GameStateConditionCodes.Reloading:
                return condition.CompareValue((lastFlags & PlayerFlags.Reloading) > 0);
            case GameStateConditionCodes.Sprinting:
                return condition.CompareValue((lastFlags & PlayerFlags.Sprinting) > 0);
            case GameStateConditionCodes.Firing:
                return condition.CompareValue((lastFlags & PlayerFlags.Firing) > 0);
            case GameStateConditionCodes.RemoteControl:
                return condition.CompareValue((lastFlags & PlayerFlags.RemoteControl) > 0);
            case GameStateConditionCodes.SentryMode:
                return condition.CompareValue((lastFlags & PlayerFlags.SentryMode) > 0);
            case GameStateConditionCodes.BreathHolding:
                return condition.CompareValue((lastFlags & PlayerFlags.BreathHolding) > 0);
            case GameStateConditionCodes.Moving:
                return false;
            case GameStateConditionCodes.Stopped:
                return false;
            case GameStateConditionCodes.CurrentHealth:
                return condition.CompareValue(Health);
            case GameStateConditionCodes.CurrentHealthPercent:
                // Multiplies in float before the int cast, so the ratio is not truncated to zero.
                // For example, 45 health of 150 gives 30.
                return condition.CompareValue((int)(100f * Health / FullHealth));
            case GameStateConditionCodes.CurrentArmor:
                return condition.CompareValue(Armor);
            case GameStateConditionCodes.IsPrimaryWeaponEquipped:
                return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Primary);
            case GameStateConditionCodes.IsSecondaryWeaponEquipped:
                return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Secondary);
            case GameStateConditionCodes.IsMeleeWeaponEquipped:
                return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Melee);
            case GameStateConditionCodes.IsGrenadeWeaponEquipped:
                return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Grenade);
            case GameStateConditionCodes.IsSpecialWeaponEquipped:
                return condition.CompareValue(CurrentWeaponSlot == WeaponSlots.Special);
            case GameStateConditionCodes.IsPistolEquipped:
                // For the weapon-category checks, CompareValue receives false when no weapon is
                // equipped.
                return condition.CompareValue(EquippedWeapon != null && EquippedWeapon.BaseDefinition.Category == WeaponCategory.Pistol);
            case GameStateConditionCodes.IsAREquipped:
                return condition.CompareValue(EquippedWeapon != null && EquippedWeapon.BaseDefinition.Category == WeaponCategory.AR);
            case GameStateConditionCodes.IsSniperEquipped:
                return condition.CompareValue(EquippedWeapon != null && EquippedWeapon.BaseDefinition.Category == WeaponCategory.Sniper);
            case GameStateConditionCodes.IsShotgunEquipped:
                return condition.CompareValue(EquippedWeapon != null && EquippedWeapon.BaseDefinition.Category == WeaponCategory.Shotgun);
            case GameStateConditionCodes.IsMeleeEquipped:
                return condition.CompareValue(EquippedWeapon != null && EquippedWeapon.BaseDefinition.Category == WeaponCategory.MELEE);
            case GameStateConditionCodes.IsMGEquipped:
                return condition.CompareValue(EquippedWeapon != null && EquippedWeapon.BaseDefinition.Category == WeaponCategory.MG);
            case GameStateConditionCodes.IsLocalPlayer:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Resets the bot's own augment cache and each weapon's, so stats are rebuilt on their next
    /// read. Called after buff changes and after InitializeBot replaces the loadout.
    /// </summary>
    public void RebuildAugmentCaches()
    {
        Settings.ResetAugmentCache();
        if (PrimaryWeapon != null) PrimaryWeapon.Settings.ResetAugmentCache();
        if (SecondaryWeapon != null) SecondaryWeapon.Settings.ResetAugmentCache();
        if (MeleeWeapon != null) MeleeWeapon.Settings.ResetAugmentCache();
        if (GrenadeWeapon != null) GrenadeWeapon.Settings.ResetAugmentCache();
        if (SpecialWeapon != null) SpecialWeapon.Settings.ResetAugmentCache();
    }

    #endregion

    /// <summary>
    /// Must run before InitializeBot and SpawnBot, which read the stored configuration. It needs
    /// MeshLoader, which Awake creates. IsTdAISession overrides the configured team.
    /// </summary>
    public void CreateBot(BotPlayerConfig botConfig)
    {
        _botConfiguration = botConfig;
        
        CreateBotPlayer botDefinition = botConfig.botDefinition;

        AccountName = botDefinition.Name;
        gameObject.name = botDefinition.Name;
        ServerId = botDefinition.PlayerId;
        Team = botDefinition.Team;
        
        if(GameSession.Instance.IsTdAISession)
        {
            Team = TwitchTeams.Twitch;
        }
        
        AvatarLoadoutData = botDefinition.AvatarLoadout;
        
        string teamSuffix = string.Empty;
        
        // Team skins get "_blue" when the bot shares the local player's team and "_red" otherwise.
        // The suffix stays empty when the skin isn't a team skin or there is no local player.
        if (AvatarLoadoutData.TeamSkin && LocalPlayer.Instance != null)
        {
            TwitchTeams localPlayerTeam = LocalPlayer.Instance.Team;
            if (localPlayerTeam == this.Team)
            {
                teamSuffix = "_blue";
            }
            else
            {
                teamSuffix = "_red";
            }
        }

        MeshLoader.SetMeshBodyParts(botDefinition.AvatarLoadout, teamSuffix);
        
        // The MinimapObject is added only when it is missing, so calling CreateBot again doesn't
        // duplicate it. Its target layer is set to 3 every time.
        if (gameObject.GetComponent<MinimapObject>() == null)
        {
            gameObject.AddComponent<MinimapObject>();
        }
        gameObject.GetComponent<MinimapObject>().MinimapTarget.layer = 3;
        
        // The UI is told about the bot only after its name, id and team are set.
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerAdded(this);
    
        CurrentWeaponSlot = botDefinition.CurrentWeaponSlot;
        SetPwnLoadout(botDefinition.PwnLoadout);
        // A score-board entry is created only in AI sessions, which matches the AI-session checks
        // on the death paths.
        if(GameSession.Instance.IsAISession) 
        {
            AiScoreManager.Instance.AddPlayerToScoreBoard(ServerId, AccountId, Team, false);
        }
    }

    /// <summary>
    /// Resets health, armor and respawn state from the stored definition, then rebuilds the weapons
    /// from the loadout. Augment caches are rebuilt after the weapons are replaced, so the new
    /// weapons' augments are included.
    /// </summary>
    public void InitializeBot()
    {
        // reset health and stuff 
        Health = _botConfiguration.botDefinition.Health;
        FullHealth = _botConfiguration.botDefinition.FullHealth;
        Armor = _botConfiguration.botDefinition.Armor;
        WaitingToRespawn = _botConfiguration.botDefinition.WaitingToRespawn;

        this.currentPosition = Twitch.Math.Vector3.Zero;
        this.currentDirection = Twitch.Math.Vector3.Forward;

        Twitch.DataContracts.GameServer.PlayerWeaponLoadoutData playerWeaponLoadoutData = _botConfiguration.botDefinition.WeaponLoadout.GetPlayerWeaponLoadout();
        this.SetWeaponLoadout(playerWeaponLoadoutData);
        
        this.RebuildAugmentCaches();

        animationComponent.Reset();
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerUpdateHealth(this);
    }

    // this is called when the round restarts and they get pulled back into the game currently
    public void SpawnBot(Vector3 position, Vector3 direction)
    {
        // Each spawn restores stats to the definition's values. The stored position and direction
        // are updated field by field in the existing vectors.
        this.Health = _botConfiguration.botDefinition.Health;
        this.FullHealth = _botConfiguration.botDefinition.FullHealth;
        this.Armor = _botConfiguration.botDefinition.Armor;
        // Offscreen updating is off while the transform moves and back on afterwards, the same
        // pattern ChangePosition uses when snapping.
        this.CharacterMesh.updateWhenOffscreen = false;

        this.currentPosition.X = position.x;
        this.currentPosition.Y = position.y;
        this.currentPosition.Z = position.z;

        this.currentDirection.X = direction.x;
        this.currentDirection.Y = direction.y;
        this.currentDirection.Z = direction.z;

        this.transform.position = position;

        this.CharacterMesh.updateWhenOffscreen = true;
        this.IsVisible = true;

        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(this, false, -1f);
        this.animationComponent.Reset();
        this.WaitingToRespawn = false;

        this.UpdateCapsule();
        
        animationComponent.AnimatePlayerAction(PlayerFlags.Idle, direction, Vector3.zero);
        animationComponent.OnRespawn();

        // Moves the NavMeshAgent's simulated position to the spawn point so the agent doesn't pull
        // the bot back toward its old position.
        _aiBot.NavMeshAgent.nextPosition = position;
    }

    /// <summary>
    /// Called on spawn, on ReadyToStart and when the crouch flag changes. It returns early when no
    /// global game data is loaded.
    /// </summary>
    public void UpdateCapsule()
    {
        if (GlobalGameData.Data == null)
        {
            return;
        }
    }

    #region properties
    /// <summary>
    /// Decides silhouette colour and layer. A bot in third-person ragdoll is never hostile. Without
    /// a session or local player, only bots on Team None or Observers are hostile. Otherwise the
    /// bot is hostile when the local player has no team or is on a different one.
    /// </summary>
    public override bool IsHostile
    {
        get
        {
            // Don't set player to hostile while he/she's ragdolled out from the deathcam state
            if(ThirdPersonRagdoll)
            {
                return false;
            }

            if (GameSession.Instance == null || LocalPlayer.Instance == null)
            {
                return (Team == TwitchTeams.None || Team == TwitchTeams.Observers);
            }
            else
            {
                if (LocalPlayer.Instance.Team == TwitchTeams.None || LocalPlayer.Instance.Team != Team)
                {
                    return true;
                }
            }
            return false;
        }
    }

    #endregion

    #region UpdateRemotePlayerActions Methods

    /// <summary>
    /// Applies each action by its code after casting it with as. Unknown codes are ignored, and a
    /// message with null Actions changes nothing.
    /// </summary>
    public void ProcessUpdateRemotePlayerActions(UpdateRemotePlayerActions message)
    {

        #region Process the actions

        if (message.Actions != null)
        {
            foreach (ActionItem action in message.Actions)
            {
                switch (action.Code)
                {
                    case ActionCodes.PingUpdate:
                        PingUpdate pingUpdate = action as PingUpdate;
                        Ping = pingUpdate.Ping;
                        // The ping is stored on the bot and copied to the scoreboard.
                        GameSession.Instance.ScoreboardData.UpdatePlayerPing(ServerId, Ping);
                        break;
                    case ActionCodes.ChangePosition:
                        ChangePosition changePosition = action as ChangePosition;

                        // Turn off silhouette updating when snapping our position back
                        CharacterMesh.updateWhenOffscreen = false;
                        // Resetting the history to the new position makes it jump there instead of
                        // blending from old samples.
                        this.PositionHistory.Reset(changePosition.Position);

                        // Turn silhouette updating back on
                        CharacterMesh.updateWhenOffscreen = true;

                        transform.position = Vector3Utilities.ToUnityVector(changePosition.Position);
                        // Rotation faces the message's LookAt direction.
                        transform.rotation = Quaternion.LookRotation(Vector3Utilities.ToUnityVector(changePosition.LookAt));
                        break;
                    case ActionCodes.PlayPwn:
                        PlayPwn playPwn = action as PlayPwn;
                        string pwnID = playPwn.PwnID;
                        float pwnDuration = playPwn.Duration;

                        // Only when the local player is among the targets does the session switch
                        // into its being-pwned handling.
                        if (LocalPlayer.Instance != null && playPwn.TargetedPlayerIDs.Contains(LocalPlayer.Instance.ServerId))
                        {
                            GameSession.Instance.HandleGettingPwned(pwnDuration);
                        }

                        // A previous pwn sound object is stopped and destroyed before a new pwn
                        // starts, so at most one is kept.
                        if (pwnSound != null)
                        {
                            pwnSound.GetComponent<AudioSource>().Stop();
                            Destroy(pwnSound);
                            pwnSound = null;
                        }

                        // Uses DefaultPwnResource when the pwn's bundle isn't cached or has no
                        // PwnResource. If both are missing, no sound or animation plays.
                        PwnResource pwnResource = DefaultPwnResource;
                        GameObject pwnResourceGO = AssetManager.TryGetCachedBundle(pwnID);
                        if (pwnResourceGO != null && pwnResourceGO.GetComponent<PwnResource>() != null)
                        {
                            pwnResource = pwnResourceGO.GetComponent<PwnResource>();
                        }

                        if (pwnResource != null)
                        {
                            // Play sound
                            if (pwnResource.PwnSound != null)
                            {
                                AudioSource audioSource = pwnResource.PwnSound.GetComponent<AudioSource>();
                                // The clip plays through the world audio manager at the bot's
                                // position. The pwnSound field is not set here.
                                WorldAudioManager.Instance.PlayAudio(audioSource.clip, WorldAudioManager.AudioSourceType.Pwn, this.transform.position);
                            }

                            this.animationComponent.PlayPwnAnimation(pwnResource.PwnAnimation, pwnDuration, pwnResource.LoopAnimation);
                            // Strange hack to hide weapon w/out disabling fx
                            if (EquippedWeapon != null && EquippedWeapon.WeaponFx != null)
                            {
                                EquippedWeapon.WeaponFx.IsVisible = false;
                            }
                        }

                        break;
                    case ActionCodes.FinishedPwn:
                        FinishedPwn finishedPwn = action as FinishedPwn;
                        // break leaves only the foreach, once the local player has been found
                        // among the targets.
                        foreach (int playerId in finishedPwn.TargetedPlayerIDs)
                        {
                            if (LocalPlayer.Instance != null && playerId == LocalPlayer.Instance.ServerId)
                            {
                                LocalPlayer.Instance.isBeingPwned = false;
                                GameSession.Instance.HandleStoppdGettingPwned(finishedPwn.Succeeded);
                                break;
                            }
                        }
                        
                        // The pwn animation is stopped and the weapon shown again whether the pwn
                        // succeeded or not. The sound is stopped only on failure.
                        this.animationComponent.StopPwnAnimation();
                        if (EquippedWeapon != null && EquippedWeapon.WeaponFx != null)
                        {
                            EquippedWeapon.WeaponFx.IsVisible = true;
                        }
                        
                        // Stop sound
                        if (!finishedPwn.Succeeded && pwnSound != null)
                        {
                            pwnSound.GetComponent<AudioSource>().Stop();
                        }
                        
                        break;
                    case ActionCodes.Killed:
                    {
                            // During EndOfRound the whole Killed action is dropped, including the
                            // death animation and the score-board update.
                            if (GameSession.Instance.GameplayState == GameplayStates.EndOfRound)
                            {
                                // no messages when the win and lose screens are transitioning
                                break;
                            }
                        
                            SteamAchivementHandler.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.BotKilled);
                        
                        
                        Killed killed = action as Killed;
                        int killerID = killed.KillerID;

                        DamageFlags damageFlags = killed.DamageFlags;
                        float respawnTime = killed.SecondsUntilRespawn;

                        float killAngle = 0f;

                        Vector3 killerDirection = Vector3.zero;
                        bool isKillerValid = false;
                        RemotePlayer killerAsRemotePlayer;
                        // The killer is looked up among remote players first and then compared
                        // with the local player. If neither matches, killAngle stays 0.
                        if (GameSession.Instance.RemotePlayers.TryGetValue(killerID, out killerAsRemotePlayer))
                        {
                            isKillerValid = true;
                            killerDirection = this.transform.position - killerAsRemotePlayer.transform.position;
                        }
                        else if (LocalPlayer.Instance != null && killerID == LocalPlayer.Instance.ServerId)
                        {
                            isKillerValid = true;
                            killerDirection = this.transform.position - LocalPlayer.Instance.transform.position;

                        }

                        if (isKillerValid)
                        {
                            killerDirection.y = 0f;
                            Twitch.Math.Vector3 lastLookAt = new Twitch.Math.Vector3();
                            // Works out a signed angle between the flattened look direction and
                            // the killer-to-victim direction, with localRight as the look
                            // direction turned 90 degrees. For example, looking along (0,0,1)
                            // gives localRight (1,0,0). A killer at (-5,0,0) against a bot at the
                            // origin gives direction (5,0,0), angle 90, a positive dot, so the
                            // angle stays 90. A negative dot would make it -90.
                            if (LookAtHistory.TryGetInterpolatedValue(GameSession.Instance.ClientSimulationTimeInMS, ref lastLookAt))
                            {
                                lastLookAt.Y = 0f;
                                Twitch.Math.Vector3 localRight = new Twitch.Math.Vector3(lastLookAt.Z, 0f, -lastLookAt.X);

                                float directionTowardsDot = Twitch.Math.Vector3.Dot(localRight, Vector3Utilities.ToTwitchVector(killerDirection));

                                killAngle = Vector3.Angle(killerDirection, Vector3Utilities.ToUnityVector(lastLookAt));
                                if (directionTowardsDot < 0)
                                {
                                    killAngle *= -1f;
                                }
                            }

                        }

                        PlayDeathAnimation(damageFlags, killAngle);

                        // All buff visual effects are turned off on death.
                        BuffEffectManager.DisableAllEffects();

                        // Terminators and bots killed by the local player get the pwn overlay
                        // until respawn. pwnableUntill is set to the same deadline.
                        if(IsTerminator)
                        {
                            PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(this, true, respawnTime);
                            pwnableUntill = Time.time + respawnTime;

                            //Reset capsule's height for better terminator visibility
                            ((CapsuleCollider)GetComponent<Collider>()).height = .1f;
                        }
                        else if (LocalPlayer.Instance != null && killerID == LocalPlayer.Instance.ServerId)
                        {
                            PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(this, true, respawnTime);
                            pwnableUntill = Time.time + respawnTime;
                            ((CapsuleCollider)GetComponent<Collider>()).height = .1f;
                        }
                        
                        if(GameSession.Instance.IsAISession) 
                        {
                            AiScoreManager.Instance.UpdateScoreBoardDeaths(ServerId, killerID);
                        }
                        
                        break;
                            
                    }
                    // Puts the bot back in play: visible, pwn overlay cleared, animation reset and
                    // no longer waiting to respawn.
                    case ActionCodes.ReadyToStart:
                        IsVisible = true;
                        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(this, false, -1f);
                        pwnableUntill = -1f;
                        animationComponent.Reset();
                        WaitingToRespawn = false;

                        this.UpdateCapsule();
                        break;
                    case ActionCodes.ChangeWeapon:
                        ChangeWeapon changeWeapon = action as ChangeWeapon;
                        SetEquippedWeapon(changeWeapon.WeaponSlot);
                        break;
                    case ActionCodes.ChangeTeam:
                        ChangeTeam changeTeam = action as ChangeTeam;
                        // A log line is written only on a real change, but the team is assigned
                        // and OnTeamChanged runs either way.
                        if (Team != changeTeam.Team)
                        {
                            Debug.Log("Received ChangeTeam Action for " +
                                AccountName + " from " + Team + " to " + changeTeam.Team);
                        }
                        this.Team = changeTeam.Team;
                        GameSession.Instance.ScoreboardData.UpdatePlayerTeam(ServerId, Team);
                        
                        OnTeamChanged();
                        break;
                    case ActionCodes.ChangeWeaponLoadout:
                        ChangeWeaponLoadout changeWeaponLoadout = action as ChangeWeaponLoadout;
                        SetWeaponLoadout(changeWeaponLoadout.WeaponLoadout);
                        break;
                    // Accepted on purpose with no effect, so it doesn't fall through to the
                    // default case.
                    case ActionCodes.PlayerTerminated:
                        break;
                    case ActionCodes.ChangePlayerSkills:
                        ChangePlayerSkills changeSkills = action as ChangePlayerSkills;
                        SetSkills(changeSkills.SkillsData.Skills);
                        
                        break;
                    default:
                        // unhandled
                        break;
                }
            }
        }

        #endregion
    }
    #endregion

    #region UpdateRemotePlayerState Methods
    /// <summary>
    /// Compares the incoming flags with lastFlags to find transitions. lastFlags is overwritten
    /// partway through, so every check of an earlier state must stay above that assignment.
    /// </summary>
    public void ProcessUpdateRemotePlayerState(UpdateLocalBotState message)
    {
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerUpdateHealth(this);
        
        this.currentPosition = message.Position;
        this.currentDirection = message.LookAt;

        animationComponent.AnimatePlayerAction(message.Flags, Vector3Utilities.ToUnityVector(message.LookAt), message.Velocity);

        bool wasFiring = (message.Flags & PlayerFlags.Firing) > 0;
        // Fires only when the animation isn't already firing, so a Firing flag held over several
        // messages doesn't start a shot on every message. Only non-projectile shots from slots
        // other than Grenade raise a global threat event for the AI.
        if (wasFiring)
        {
            if (!this.animationComponent.IsFiring)
            {
                this.animationComponent.DoFire();
                this.EquippedWeapon.WeaponScript.Fire(this._aiBot.CurrentFireTargetDistance);
                ShotType shotType = this.EquippedWeapon.WeaponScript.Settings.ShotType.GetValue();
                if ((shotType != ShotType.Projectile) && (this.EquippedWeapon.WeaponScript.AssignedSlot != WeaponSlots.Grenade))
                {
                    AiSceneManager.Instance.OnGlobalThreatEvent(WorldEventType.WeaponFire, ThreatType.Enemy, _aiBot, _aiBot.gameRoundObjectIndex, transform.position);
                }
            }
        }
        
        bool wasReloading = (message.Flags & PlayerFlags.Reloading) > 0;
        bool isReloading = (lastFlags & PlayerFlags.Reloading) > 0;
        // The reload sound plays only when the reload flag turns on, not on every message while it
        // stays on.
        if (wasReloading && !isReloading && EquippedWeapon != null)
        {            
            WorldAudioManager.Instance.PlayAudio(EquippedWeapon.WeaponFx.reloadSoundClip, WorldAudioManager.AudioSourceType.Reload, this.transform);
        }
        
        bool jumping = (message.Flags & PlayerFlags.Jumping) > 0;
        bool wasJumping = (lastFlags & PlayerFlags.Jumping) > 0;
        
        bool nowWalking = (message.Flags & PlayerFlags.Walking) > 0;
        bool nowRunning = (message.Flags & PlayerFlags.Sprinting) > 0;
        
        bool nowSprinting = (message.Flags & PlayerFlags.Sprinting) > 0;
        bool isSprinting = (lastFlags & PlayerFlags.Sprinting) > 0;
        
        bool nowCrouching = (message.Flags & PlayerFlags.Crouching) > 0;
        bool isCrouching = (lastFlags & PlayerFlags.Crouching) > 0;

        // From here on the earlier flag state exists only in the local booleans above.
        this.lastFlags = message.Flags;

        if (nowWalking)
        {
            movementSound.Walk();
        }
        if (nowRunning)
        {
            movementSound.Run();
        }

        // At most one branch of this chain runs per message. The two checks after it run every
        // time and stop the sprint and footstep loops whenever their flags are gone.
        if (jumping && !wasJumping)
        {
            WorldAudioManager.Instance.PlayAudio(this.JumpClip, MasterMixerManager.Instance.jump_playerMixer, WorldAudioManager.AudioSourceType.Jump, this.transform);
            this.SprintSound.GetComponent<AudioSource>().Stop();
        }
        //wasJumping IS INTENTIONAL on line below
        else if (wasJumping && !jumping)
        {
            movementSound.Land();
            this.SprintSound.GetComponent<AudioSource>().Stop();
            this.FootstepsSound.GetComponent<AudioSource>().Stop();
        }
        else if (nowSprinting && !isSprinting)
        {
            this.SprintSound.GetComponent<AudioSource>().Play();
        }
        else if(nowWalking && !jumping && !this.FootstepsSound.GetComponent<AudioSource>().isPlaying)
        {
            this.SprintSound.GetComponent<AudioSource>().Stop();
        }

        if (!nowSprinting)
        {
            this.SprintSound.GetComponent<AudioSource>().Stop();
        }
        if (!nowWalking)
        {
            this.FootstepsSound.GetComponent<AudioSource>().Stop();
        }
        
        // The capsule is updated only when crouch state changes.
        if (nowCrouching != isCrouching)
        {
            UpdateCapsule();
        }
    }
    #endregion

    /// <summary>
    /// Refreshes everything that depends on team: silhouette colour, scoreboard entry and collision
    /// layer.
    /// </summary>
    public void OnTeamChanged()
    {
        UpdateSilhouette();
        GameSession.Instance.ScoreboardData.UpdatePlayerTeam(this.ServerId, this.Team);
        UpdateLayer();
    }

    /// <summary>
    /// A hostile bot uses the layer it had in Awake. Anything else is moved to the Ragdoll layer.
    /// </summary>
    private void UpdateLayer()
    {
        int newLayer = this.RagdollLayer;
        if (IsHostile)
        {
            newLayer = this.HostileLayer;
        }

        this.gameObject.layer = newLayer;
    }

    /// <summary>
    /// A null weapon material means the default materials are being restored, which is recorded in
    /// usingDefaultMaterials and read by the silhouette update. The body gets smrMaterials
    /// directly.
    /// </summary>
    public void ApplyMaterialEffect(Material[] smrMaterials, Material weaponMat)
    {
        usingDefaultMaterials = weaponMat == null;
        CharacterMesh.sharedMaterials = smrMaterials;
        if (PrimaryWeapon != null)
        {
            PrimaryWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
        if (SecondaryWeapon != null)
        {
            SecondaryWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
        if (MeleeWeapon != null)
        {
            MeleeWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
        if (SpecialWeapon != null)
        {
            SpecialWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
    }

    /// <summary>
    /// Restores the materials captured by Awake or BuildEffectMaterials and clears the weapon
    /// material effect.
    /// </summary>
    public void ResetMeshMaterials()
    {
        ApplyMaterialEffect(defaultMaterials, null);
    }

    private void SetWeaponInSlot(WeaponSlots slot, LocalBotWeapon weapon)
    {
        switch (slot)
        {
            case WeaponSlots.Primary:
                this.PrimaryWeapon = weapon;
                break;
            case WeaponSlots.Secondary:
                this.SecondaryWeapon = weapon;
                break;
            case WeaponSlots.Melee:
                this.MeleeWeapon = weapon;
                break;
            case WeaponSlots.Grenade:
                this.GrenadeWeapon = weapon;
                break;
            case WeaponSlots.Special:
                this.SpecialWeapon = weapon;
                break;
        }
    }
    
    /// <summary>
    /// Null data or an empty weapon id clears the slot, unequipping and destroying any weapon in
    /// it. A weapon is rebuilt only when its id, mod count or any mod value differs. For example,
    /// the same rifle with a changed value for one mod category is destroyed and created again.
    /// </summary>
    public void SetPlayerWeaponDataInSlot(WeaponSlots slot, PlayerWeaponData playerWeaponData)
    {
        LocalBotWeapon localBotWeapon = GetWeaponInSlot(slot);

        // Handle no-data period at the beginning of the round
        // IF PlayerWeaponData has no WeaponID - Remove the weapon
        if (playerWeaponData == null || string.IsNullOrEmpty(playerWeaponData.WeaponID))
        {
            if (localBotWeapon != null)
            {
                this.animationComponent.UnequipWeapon(localBotWeapon.WeaponAnimations);
                UnityEngine.Object.DestroyImmediate(localBotWeapon.WeaponGO);
            }
            SetWeaponInSlot(slot, null);
            return;
        }

        // Don't rebuild weapon if we have the same weapon/mods
        bool weaponIsTheSame = localBotWeapon != null && localBotWeapon.WeaponId == playerWeaponData.WeaponID && localBotWeapon.AttachedMods.Count == playerWeaponData.Mods.Count;
        if (weaponIsTheSame)
        {
            foreach (KeyValuePair<WeaponModCategory, string> kvp in playerWeaponData.Mods)
            {
                if (!localBotWeapon.AttachedMods.ContainsKey(kvp.Key) || localBotWeapon.AttachedMods[kvp.Key] != kvp.Value)
                {
                    weaponIsTheSame = false;
                }
            }
        }
        if (weaponIsTheSame)
        {
            return;
        }
        if (localBotWeapon != null)
        {
            this.animationComponent.UnequipWeapon(localBotWeapon.WeaponAnimations);
            UnityEngine.Object.DestroyImmediate(localBotWeapon.WeaponGO);
        }

        // Any WeaponShaderTrigger components, including inactive ones, are destroyed immediately.
        // The weapon is moved to the weapon layer and parented to whichever hand its WeaponFx
        // names.
        GameObject localWeaponGO = WeaponLazyLoader.GetNewWeaponInstanceGO(playerWeaponData.WeaponID);
        WeaponFx weaponFx = localWeaponGO.GetComponent<WeaponFx>();
        
        WeaponShaderTrigger[] shaderTriggers = localWeaponGO.GetComponentsInChildren<WeaponShaderTrigger>(true);
        foreach (WeaponShaderTrigger s in shaderTriggers)
        {
            UnityEngine.Object.DestroyImmediate(s);
        }

        GameObjectUtilities.SetLayerRecursively(localWeaponGO, this.WeaponLayer);
        if (weaponFx.HoldInHand == WeaponFx.WeaponHeldIn.Right)
        {
            localWeaponGO.transform.parent = this.RightWeaponTransform;
        }
        else
        {
            localWeaponGO.transform.parent = this.LeftWeaponTransform;
        }
        // The grip sits 0.035 units along the hand's negative x axis. A weapon without cleaned
        // rotations is turned by (270, 90, 90) and mirrored with negative scale.
        localWeaponGO.transform.localPosition = new Vector3(-0.035f, 0f, 0f);
        localWeaponGO.transform.localRotation = Quaternion.identity;
        localWeaponGO.transform.localScale = Vector3.one;
        if (!weaponFx.CleanedRotations) 
        {
            localWeaponGO.transform.Rotate(new Vector3(270f, 90f, 90f));
            localWeaponGO.transform.localScale = -Vector3.one;
        }
        
        LocalBotWeapon localWeapon = new LocalBotWeapon(localWeaponGO, this, playerWeaponData);
        localWeapon.WeaponFx.Init(playerWeaponData, localWeapon.Settings);
        
        WeaponScript weaponScript = localWeaponGO.GetComponent<WeaponScript>();
        
        // The data is cloned before the original WeaponScript is destroyed, so BotWeaponScript is
        // the only weapon script left on the object. Init runs after the clone.
        BotWeaponScript botWeaponScript = localWeaponGO.AddComponent<BotWeaponScript>();
        botWeaponScript.CloneDataFromWeaponScript(weaponScript);
        GameObject.DestroyImmediate(weaponScript);
        botWeaponScript.Init(playerWeaponData, this);
        localWeapon.WeaponScript = botWeaponScript;
        
        SetWeaponInSlot(slot, localWeapon);
    }

    /// <summary>
    /// Called once the mesh has been built, so the materials skipped while loading can now be set
    /// up.
    /// </summary>
    public void MeshBuilt()
    {
        BuildEffectMaterials();
    }

    /// <summary>
    /// Rebuilds all five slots in order, then re-equips the current slot, or Primary if the current
    /// slot ended up empty. Material effects are refreshed last so new weapons pick up the active
    /// buff materials.
    /// </summary>
    public void SetWeaponLoadout(PlayerWeaponLoadoutData weaponLoadoutData)
    {
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Primary, weaponLoadoutData.PrimaryWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Secondary, weaponLoadoutData.SecondaryWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Melee, weaponLoadoutData.MeleeWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Grenade, weaponLoadoutData.GrenadeWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Special, weaponLoadoutData.SpecialWeapon);
        if (GetWeaponInSlot(CurrentWeaponSlot) != null)
        {
            this.SetEquippedWeapon(this.CurrentWeaponSlot);
        }
        else
        {
            // Default into primary
            this.SetEquippedWeapon(WeaponSlots.Primary);
        }

        BuffEffectManager.UpdateMaterialEffects();
    }

    /// <summary>
    /// Weapon visibility changes only when the bot isn't ragdolled, so a dead bot's weapons stay
    /// hidden. The weapon's animations are fetched from its object on every equip.
    /// </summary>
    public void SetEquippedWeapon(WeaponSlots weaponSlot)
    {
        this.CurrentWeaponSlot = weaponSlot;
        
        if (!this.animationComponent.IsRagdoll)
        {
            if (PrimaryWeapon != null) { PrimaryWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Primary; }
            if (SecondaryWeapon != null) { SecondaryWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Secondary; }
            if (MeleeWeapon != null) { MeleeWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Melee; }
            if (GrenadeWeapon != null) { GrenadeWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Grenade; }
            if (SpecialWeapon != null) { SpecialWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Special; }
        }

        
        if (this.EquippedWeapon == null)
        {
            Debug.LogWarning("Remote player has no equipped weapon. Cannot set remote player weapon animations.");
            return;
        }
        
        this.EquippedWeapon.WeaponAnimations = this.EquippedWeapon.WeaponGO.GetComponentInChildren<RemoteWeaponAnimations>();
        this.animationComponent.EquipWeapon(this.EquippedWeapon.WeaponAnimations, this.EquippedWeapon.WeaponId);
    }
    
    /// <summary>
    /// Empty ids are skipped. Each bundle loads with a callback that caches its pwn sound in the
    /// shared static dictionary, so a pwn id loaded by any bot fills the cache for all of them.
    /// </summary>
    public void SetPwnLoadout(List<string> pwns)
    {
        foreach (string pwnId in pwns)
        {
            if (string.IsNullOrEmpty(pwnId))
            {
                continue;
            }
            AssetManager.LoadBundleIntoMemory(pwnId, true, 1, null, (asset) =>
            {
                PwnResource pwnResource = null;
                if (asset.Prefab != null)
                {
                    pwnResource = asset.Prefab.GetComponent<PwnResource>();
                }
                if (pwnResource != null && !cachedPwnSounds.ContainsKey(pwnResource.PwnId))
                {
                    cachedPwnSounds.Add(pwnResource.PwnId, pwnResource.PwnSound);
                }
            });
        }
    }

    /// <summary>
    /// True while the mesh loader is still building the body.
    /// </summary>
    public bool IsLoading
    {
        get { return MeshLoader.IsLoading; }
    }
    
    // refactored material construction
    public void BuildEffectMaterials()
    {
        // Material setup is skipped while the mesh is loading. Otherwise each material whose
        // shader name ends with "Character" is merged with the global silhouette material and
        // added to MaterialsToDestroy. Buff effects and the silhouette are refreshed in every
        // case.
        if (!IsLoading)
        {
            defaultMaterials = (Material[])CharacterMesh.sharedMaterials.Clone();
            int length = defaultMaterials.Length;
            for (int i = 0; i < length; i++) 
            {
                if (defaultMaterials[i].shader.name.EndsWith("Character"))
                {
                    defaultMaterials[i] = MaterialUtilities.MergeMaterial(GlobalResources.GetGlobalResources().Materials.CharacterWithSilhouette, defaultMaterials[i]);
                    MaterialsToDestroy.Add(defaultMaterials[i]);
                }
            }
            CharacterMesh.sharedMaterials = defaultMaterials;
        }
        BuffEffectManager.UpdateMaterialEffects();
        UpdateSilhouette();
    }

    #region Silhouette Display Mechanic Methods

    public void UpdateSilhouette()
    {
        // Reapplies the current scale with force, so team-based colours update even when the scale
        // hasn't changed.
        UpdateSilhouetteScale(silhoutteScale, true);
    }
    
    public override void UpdateSilhouetteScale(float percent)
    {
        UpdateSilhouetteScale(percent, true);
    }

    /// <summary>
    /// Without force, the update is skipped when the scale hasn't changed or non-default materials
    /// are in use. The width is scaled by percent, so an enemy width of 0.5 at 0.6 becomes 0.3. A
    /// percent of 0 gives a clear colour and zero width.
    /// </summary>
    private void UpdateSilhouetteScale(float percent, bool force)
    {
        if (silhoutteScale == percent || !usingDefaultMaterials)
        {
            if (!force)
            {
                return;
            }
        } 

        Color silhouetteColor = FriendlySilhouetteColor;
        float silhouetteWidth = FriendlySilhouetteWidth;
        if (this.IsHostile)
        {
            silhouetteColor = EnemySilhouetteColor;
            silhouetteWidth = EnemySilhouetteWidth;
        }

        silhouetteWidth *= percent;

        if (percent == 0f)
        {
            silhouetteColor = Color.clear;
            silhouetteWidth = 0f;
        }

        // The colour is written to every default material, and the scale is stored for later
        // comparison.
        foreach (Material mat in defaultMaterials)
        {
            mat.SetColor("_SilhoutteTopColor", silhouetteColor);
            mat.SetFloat("_SilhoutteWidth", silhouetteWidth);
        }

        silhoutteScale = percent;
    }
    #endregion

    public float GetPwnProgress()
    {
        return this.animationComponent.GetPwnProgress();
    }

    /// <summary>
    /// Hides the weapon and enables the collider, unlike EnableRagdoll, which disables it. The
    /// animation always gets true and an empty weapon id.
    /// </summary>
    public void PlayDeathAnimation(DamageFlags flags, float killAngle, bool forceAnim = false)
    {
        // Get rid of weapon
        if (EquippedWeapon != null && EquippedWeapon.WeaponFx != null)
        {
            EquippedWeapon.WeaponFx.IsVisible = false;
        }
        GetComponent<Collider>().enabled = true;
        animationComponent.PlayDeathAnimation(flags, killAngle, true, string.Empty);
    }

    /// <summary>
    /// Bots still dead when a round starts are hidden.
    /// </summary>
    public void OnRoundStart()
    {
        if (IsDead)
        {
            IsVisible = false;
        }
    }

    public void OnRoundEnd()
    {
        AnimationComponent.Reset();
    }

    /// <summary>
    /// Weapon visibility and the collider are set opposite to the ragdoll state. The layer is then
    /// recomputed from hostility.
    /// </summary>
    public void EnableRagdoll(bool ragdoll)
    {
        if (EquippedWeapon != null && EquippedWeapon.WeaponFx != null)
        {
            EquippedWeapon.WeaponFx.IsVisible = !ragdoll;
        }
        this.animationComponent.EnableRagdoll(ragdoll);
        GetComponent<Collider>().enabled = !ragdoll;
        UpdateLayer();
    }
    
    #region behaviour changes?

    /// <summary>
    /// Adds a reference for each of the buff's visual effects, then rebuilds augment caches because
    /// the active buffs changed.
    /// </summary>
    private void HandleBuffApplied(PlayerBuff buff)
    {
        BuffDefinition def = GlobalGameData.Data.GetBuff(buff.Id);
        foreach (BuffVisualEffects visualEffect in def.VisualEffects)
        {
            BuffEffectManager.AddEffectReference(visualEffect);
        }

        RebuildAugmentCaches();
    }

    /// <summary>
    /// Mirrors HandleBuffApplied: removes the buff's effect references and rebuilds the caches.
    /// </summary>
    private void HandleBuffRemoved(PlayerBuff buff)
    {
        BuffDefinition def = GlobalGameData.Data.GetBuff(buff.Id);
        foreach (BuffVisualEffects visualEffect in def.VisualEffects)
        {
            BuffEffectManager.RemoveEffectReference(visualEffect);
        }

        RebuildAugmentCaches();
    }
    
    /// <summary>
    /// Replaces the skill list rather than merging into it. Augment caches are not rebuilt here.
    /// </summary>
    public void SetSkills(IEnumerable<short> skills)
    {
        Skills.Clear();

        foreach (var skillId in skills)
        {
            Skills.Add(skillId);
        }
    }
    #endregion

    /// <summary>
    /// The radius comes from game settings, crouch or standing, based on lastFlags. The centre is
    /// moved back from the head along its parent's right axis by HeadSphereYOffset.
    /// </summary>
    public override global::Twitch.Math.Sphere GetHeadshotSphere()
    {
        Twitch.Math.Sphere toRet = new Twitch.Math.Sphere();

        if ((lastFlags & PlayerFlags.Crouching) > 0)              
        {
            toRet.Radius = GlobalGameData.Data.GameSettings.Player.HeadSphereCrouchRadius;
        }
        else
        {
            toRet.Radius = GlobalGameData.Data.GameSettings.Player.HeadSphereRadius;
        }

        toRet.Center = Vector3Utilities.ToTwitchVector(HeadTransform.position - (HeadTransform.parent.right * GlobalGameData.Data.GameSettings.Player.HeadSphereYOffset));

        return toRet;
    }

    /// <summary>
    /// Centred on the pelvis, with a crouch or standing radius chosen from lastFlags.
    /// </summary>
    public override global::Twitch.Math.Sphere GetNutshotSphere()
    {
        Twitch.Math.Sphere toRet = new Twitch.Math.Sphere();

        if ((lastFlags & PlayerFlags.Crouching) > 0)
        {
            toRet.Radius = GlobalGameData.Data.GameSettings.Player.NutSphereCrouchRadius;
        }
        else
        {
            toRet.Radius = GlobalGameData.Data.GameSettings.Player.NutSphereRadius;
        }

        toRet.Center = Vector3Utilities.ToTwitchVector(PelvisTransform.position);

        return toRet;
    }
    
    /// <summary>
    /// Checks its cases in order and returns on the first that passes: teammate, an augment visible
    /// to enemies, pwning, beacon, Special slot, or an IsTdAISession session. Otherwise the bot
    /// shows for a while after firing; with a 3 second window and a last shot at 10.0, it shows at
    /// 12.5 but not at 13.0.
    /// </summary>
    public bool IsVisibleOnMinimap()
    {
        if (IsDead || GameSession.Instance == null || LocalPlayer.Instance == null)
        {
            return false;
        }

        if (LocalPlayer.Instance.Team == Team && Team != TwitchTeams.None)
        {
            return true;
        }
        else if (Settings_Cached.VisibleOnMinimapToEnemies)
        {
            return true;
        }
        else if (animationComponent != null && animationComponent.IsPwning)
        {
            return true;
        }
        else if (Nameplate != null && Nameplate.IsBeacon)
        {
            return true;
        }
        else if (CurrentWeaponSlot == WeaponSlots.Special)
        {
            return true;
        }
        else if(GameSession.Instance.IsTdAISession)
        {
            return true;
        }
        else
        {
            float secondsVisible = Settings_Cached.SecondsVisibleOnMinimapWhenFiring;

            if (Time.time < this.lastTimeShotFired + secondsVisible)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Beacons get their own texture, and every other state uses the normal minimap texture.
    /// </summary>
    public Texture2D GetMinimapIcon()
    {
        if (Nameplate != null && Nameplate.IsBeacon)
        {
            return this.minimapBeaconTexture;
        }
        else
        {
            return this.minimapTexture;
        }
    }

    /// <summary>
    /// A bot on Team None is never friendly. Beacons are white and enemies use the enemy colour. A
    /// friendly bot is grey when dead and otherwise uses the friendly colour.
    /// </summary>
    public Color GetMinimapIconColor()
    {
        if (Nameplate != null && Nameplate.IsBeacon)
        {
            return Color.white;
        }
        else if (GameSession.Instance == null || LocalPlayer.Instance == null)
        {
            return this.EnemyMinimapColor;
        }
      
        bool isFriendly = Team != TwitchTeams.None && Team == LocalPlayer.Instance.Team;
        if (!isFriendly)
        {
            return this.EnemyMinimapColor;
        }
        
        else if (IsDead)
        {
            return Color.gray;
        }
        else
        {
            return this.FriendlyMinimapColor;
        }
    }

    /// <summary>
    /// Every bot is kept at the minimap edge, and beacon state doesn't change the result.
    /// </summary>
    public bool IsLockedToMinimapEdge()
    {
        if (Nameplate != null && Nameplate.IsBeacon)
        {
            return true;
        }
        else
        {
            return true;
        }
    }

    public Vector3 GetMinimapPosition()
    {
        return this.transform.position;
    }

    /// <summary>
    /// Measures the unsigned angle from world forward and negates it when the bot faces toward
    /// positive x. For example, facing (1,0,0) gives 90 degrees, a dot of 1, so the result is -90.
    /// Returns 0 when there is no character mesh.
    /// </summary>
    public float GetMinimapRotation()
    {
        if (CharacterMesh == null)
        {
            return 0f;
        }
        
        Vector3 forward = this.transform.forward;
        
        float angle = Vector3.Angle(Vector3.forward, forward);

        float directionTowardsDot = Vector3.Dot(Vector3.right, forward);
        if (directionTowardsDot > 0)
        {
            angle *= -1f;
        }

        return angle;
    }

    public float GetMinimapScale()
    {
        return 0.5f;
    }

    public Minimap GetMinimap()
    {
        return null;
    }

    /// <summary>
    /// Unity's overloaded equality treats a destroyed component as null, so this returns null
    /// instead of reading gameObject from a destroyed bot.
    /// </summary>
    public GameObject GetGameObject()
    {
        if (this == null)
        {
            return null;
        }
        else
        {
            return this.gameObject;
        }
    }

    public void UpdateLocalPlayerDependencies()
    {
    }
}
