/*
 * Drives a networked player character on this client from server messages. BindToServerObject
 * fills the object from a CreateRemotePlayer snapshot. After that, ProcessUpdateRemotePlayerState
 * and ProcessUpdateRemotePlayerActions keep health, position and look-at histories, movement
 * flags, weapons, pwns, deaths and team up to date, and Update moves the transform along the
 * interpolated position history. The movement bits in lastFlags are shared by the capsule size,
 * the hit spheres, hostility-driven visuals and the game-state conditions that the augment
 * settings evaluate. Awake has to run before BindToServerObject, because it creates the buffs
 * manager, the settings, the mesh loader and the buff effect manager that binding and every later
 * update use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToRemotePlayer;

[AddComponentMenu("Valvafen/Server Objects/Players/Remote Player")]
public partial class RemotePlayer : Player, IMinimapController
{
    /// <summary>
    /// Bit set of PositionFlags from the newest accepted state update. Everything that asks about
    /// crouching, air, sprint and similar movement reads these bits instead of tracking its own
    /// state.
    /// </summary>
    private ushort lastFlags;
    /// <summary>
    /// True only when the IsCrouching bit is set in the last accepted flags.
    /// </summary>
    public bool IsCrouching
    {
        get
        {
            return (this.lastFlags & (int)PositionFlags.IsCrouching) == (int)PositionFlags.IsCrouching; 
        }
    }

    /// <summary>
    /// Showing or hiding the player switches the character mesh, the capsule collider and the
    /// equipped weapon's effects together, so the player can't be hit while it can't be seen.
    /// </summary>
    public override bool IsVisible 
    { 
        get { return this.isVisible; }
        protected set
        {
            // Returns early when the value is unchanged, so repeated assignments don't toggle the
            // renderer and collider again.
            if(this.isVisible == value)
                return;
            this.isVisible = value;
            this.CharacterMesh.enabled = this.isVisible;
            this.CapsuleColl.enabled = this.isVisible;
            if(this.EquippedWeapon != null && this.EquippedWeapon.WeaponFx != null)
            {
                this.EquippedWeapon.WeaponFx.IsVisible = this.isVisible;
            }
        }
    }

    /// <summary>
    /// Enemies get a wide red silhouette (2) and friends a thin blue one (0.35).
    /// UpdateSilhouetteScale later multiplies these widths by the current scale.
    /// </summary>
    public RemotePlayer() : base()
    {
        this.EnemySilhouetteColor = Color.red;
        this.EnemySilhouetteWidth = 2f;
        this.FriendlySilhouetteColor = Color.blue;
        this.FriendlySilhouetteWidth = 0.35f;

        this.usingDefaultMaterials = true;
        this.EnemyMinimapColor = Color.red;
        this.FriendlyMinimapColor = Color.blue;

        this.PositionHistory = new Twitch.Vector3HistorySet(50);
        this.LookAtHistory = new Twitch.Vector3HistorySet(50);
    }

    public RemotePlayerAnimation AnimationComponent
    {
        get 
        {
            return this.animationComponent;
        }
    }

    /// <summary>
    /// Follows CurrentWeaponSlot, so it returns null whenever that slot holds no weapon.
    /// </summary>
    public RemotePlayerWeapon EquippedWeapon
    {
        get { return this.GetWeaponInSlot(this.CurrentWeaponSlot); }
    }

    /// <summary>
    /// Any slot value not listed in the switch gives null, the same result as an empty slot.
    /// </summary>
    public RemotePlayerWeapon GetWeaponInSlot(WeaponSlots slot)
    {
        switch (slot)
        {
            case WeaponSlots.Primary:
                return this.PrimaryWeapon;
            case WeaponSlots.Secondary:
                return this.SecondaryWeapon;
            case WeaponSlots.Melee:
                return this.MeleeWeapon;
            case WeaponSlots.Grenade:
                return this.GrenadeWeapon;
            case WeaponSlots.Special:
                return this.SpecialWeapon;
        }
        return null;
    }

    /// <summary>
    /// The order of steps matters. CharacterMesh must be found before its materials are cloned, and
    /// BuffEffectManager and MeshLoader must exist before BuildEffectMaterials runs, because that
    /// method reads MeshLoader.IsLoading and calls BuffEffectManager.UpdateMaterialEffects.
    /// </summary>
    public void Awake()
    {
        // The layer the object starts with becomes the hostile layer. UpdateLayer switches between
        // it and the "Ragdoll" layer.
        this.HostileLayer = this.gameObject.layer;
        this.RagdollLayer = LayerMask.NameToLayer("Ragdoll");
        this.WeaponLayer = LayerMask.NameToLayer("Default");

        this.Buffs = new PlayerBuffsManager(this);
        this.Buffs.BuffApplied += this.HandleBuffApplied;
        this.Buffs.BuffRemoved += this.HandleBuffRemoved;

        // The settings pull augments through CollectPlayerAugments and test conditions through
        // EvaluateGameStateCondition, so computed stats follow the current weapons, skills, buffs
        // and movement flags.
        Settings = new AugmentedPlayerSettings(
            this.CollectPlayerAugments,
            this.EvaluateGameStateCondition
            );
        this.Settings.ResetAugmentCache();

        this.animationComponent = this.GetComponent<RemotePlayerAnimation>();
        // When there are several skinned meshes, the one with the most bones counts as the
        // character body.
        this.CharacterMesh = this.GetComponentsInChildren<SkinnedMeshRenderer>().OrderByDescending(o => o.bones.Length).FirstOrDefault();
        // Cloned so that defaultMaterials is a separate array that can later be swapped back in by
        // ResetMeshMaterials.
        this.defaultMaterials = (Material[])this.CharacterMesh.sharedMaterials.Clone();

        this.SpineTransform = this.transform.Find("C_RobotBase/Bip01");

        // Runs before any flags arrive, so lastFlags is still zero and the capsule gets its
        // standing size.
        this.UpdateCapsule();

        this.JumpClip = this.JumpSound.GetComponent<AudioSource>().clip;

        this.LandSound = AudioItem.FuckItIGiveUp(LandSound, transform);
        this.SprintSound = AudioItem.FuckItIGiveUp(SprintSound, transform);

        this.FootstepsSound = AudioItem.FuckItIGiveUp(FootstepsSound, transform);
        
        // Only adds a movement sound component when none is assigned yet, and marks the new one as
        // belonging to a non-local player.
        if(this.movementSound == null)
        {
            this.movementSound = this.gameObject.AddComponent<AdvancedMovementSounds>();
            this.movementSound.isLocal = false;
        }

        // The buff effects prefab is attached as a child at the player's origin, so its effects
        // move with the character.
        var buffEffects = (GameObject)Instantiate(ResourceBundle.Load("Prefabs/Server Objects/Players/PlayerBuffEffects"), UnityEngine.Vector3.zero, new UnityEngine.Quaternion(0,0,0,1));
        buffEffects.transform.parent = this.transform;
        buffEffects.transform.localPosition = UnityEngine.Vector3.zero;

        this.BuffEffectManager = buffEffects.GetComponent<PlayerBuffEffectManager>();
        this.BuffEffectManager.Init(this);

        this.MeshLoader = this.gameObject.AddComponent<RemotePlayerMeshLazyLoader>();

        // The mesh loader was just added and may still be loading. In that case only the buff
        // material effects and the silhouette are refreshed here.
        BuildEffectMaterials();
    }

    /// <summary>
    /// Besides the base cleanup, this removes the nameplate object and tells the session UI the
    /// player is gone.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(this.Nameplate != null)
        {
            UnityEngine.Object.Destroy(this.Nameplate.gameObject);
            this.Nameplate = null;
        }

        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerRemoved(this);

        // Imposter children are detached before this object is destroyed, so Unity doesn't destroy
        // them along with it.
        var imposters = this.transform.GetComponentsInChildren<Imposter>();
        foreach (Imposter im in imposters)
        {
            im.transform.parent = null;
        }

    }

    /// <summary>
    /// Fills the cache with augments from every equipped weapon, every skill and every active buff.
    /// Each augment is added under its StatHash.
    /// </summary>
    private void CollectPlayerAugments(AugmentCache augments)
    {
        if (this.PrimaryWeapon != null)
        {
            this.PrimaryWeapon.GatherAugments(augments);
        }
        if (this.SecondaryWeapon != null)
        {
            this.SecondaryWeapon.GatherAugments(augments);
        }
        if (this.MeleeWeapon != null)
        {
            this.MeleeWeapon.GatherAugments(augments);
        }
        if (this.GrenadeWeapon != null)
        {
            this.GrenadeWeapon.GatherAugments(augments);
        }
        if (this.SpecialWeapon != null)
        {
            this.SpecialWeapon.GatherAugments(augments);
        }
        // Gather skills
        foreach (var skillID in this.Skills)
        {
            // A skill ID of 0 is skipped and is never looked up in the game data.
            if (skillID == 0)
            {
                continue;
            }

            var def = GlobalGameData.Data.GetSkill(skillID);
            foreach (var aug in def.Augments)
            {
                augments.Add(aug.StatHash, aug);
            }
        }
        // Gather buffs
        foreach (var kvp in this.Buffs.ActiveBuffs)
        {
            // Buff definitions are looked up by the key of each active buff entry.
            var buffDef = GlobalGameData.Data.GetBuff(kvp.Key);
            foreach (var augment in buffDef.Augments)
            {
                augments.Add(augment.StatHash, augment);
            }
        }
    }

    /// <summary>
    /// Each flag-based code tests one bit of lastFlags and lets the condition compare that boolean.
    /// The wall and knife codes, and any code not listed, always give false for this player.
    /// </summary>
    public bool EvaluateGameStateCondition(GameStateCondition condition)
    {
        switch (condition.Code)
        {
            case GameStateConditionCodes.AlwaysTrue:
                return true;
            case GameStateConditionCodes.IsSliding:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsSliding) > 0);
            case GameStateConditionCodes.IsCrouching:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsCrouching) > 0);
            case GameStateConditionCodes.IsInAir:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsInAir) > 0);
            case GameStateConditionCodes.IsOnGround:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsOnGround) > 0);
            case GameStateConditionCodes.IsFiring:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.HasFiredWeapon) > 0);
            case GameStateConditionCodes.IsSprinting:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsSprinting) > 0);
            case GameStateConditionCodes.IsAiming:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsAiming) > 0);
            case GameStateConditionCodes.IsMaxMoveSpeed:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsMaximizeMoveSpeed) > 0);
            case GameStateConditionCodes.IsThirdPerson:
                return condition.CompareValue((this.lastFlags & (int)PositionFlags.IsThirdPerson) > 0);
            case GameStateConditionCodes.IsOnWall:
                return false;
            case GameStateConditionCodes.IsOnWallRun:
                return false;
            case GameStateConditionCodes.HealthCurrent:
                return condition.CompareValue(this.Health);
            case GameStateConditionCodes.HealthPercent:
                // Example: Health 75 and FullHealth 150 give (int)(100 * 75 / 150) = 50 before the
                // comparison.
                return condition.CompareValue((int)(100f * this.Health / this.FullHealth));
            case GameStateConditionCodes.ArmorCurrent:
                return condition.CompareValue(this.Armor);
            case GameStateConditionCodes.IsEquippedPrimaryWeapon:
                return condition.CompareValue(this.CurrentWeaponSlot == WeaponSlots.Primary);
            case GameStateConditionCodes.IsEquippedSecondaryWeapon:
                return condition.CompareValue(this.CurrentWeaponSlot == WeaponSlots.Secondary);
            case GameStateConditionCodes.IsEquippedMeleeWeapon:
                return condition.CompareValue(this.CurrentWeaponSlot == WeaponSlots.Melee);
            case GameStateConditionCodes.IsEquippedGrenadeWeapon:
                return condition.CompareValue(this.CurrentWeaponSlot == WeaponSlots.Grenade);
            case GameStateConditionCodes.IsEquippedSpecialWeapon:
                return condition.CompareValue(this.CurrentWeaponSlot == WeaponSlots.Special);
            case GameStateConditionCodes.IsEquippedAssaultRifle:
                // Each weapon-category code is false when the current slot is empty, and otherwise
                // checks the category of the equipped weapon's base definition.
                return condition.CompareValue(this.EquippedWeapon != null && this.EquippedWeapon.BaseDefinition.Category == WeaponCategory.AssaultRifle);
            case GameStateConditionCodes.IsEquippedSniperRifle:
                return condition.CompareValue(this.EquippedWeapon != null && this.EquippedWeapon.BaseDefinition.Category == WeaponCategory.SniperRifle);
            case GameStateConditionCodes.IsEquippedShotgun:
                return condition.CompareValue(this.EquippedWeapon != null && this.EquippedWeapon.BaseDefinition.Category == WeaponCategory.Shotgun);
            case GameStateConditionCodes.IsEquippedSidearm:
                return condition.CompareValue(this.EquippedWeapon != null && this.EquippedWeapon.BaseDefinition.Category == WeaponCategory.Sidearm);
            case GameStateConditionCodes.IsEquippedSMG:
                return condition.CompareValue(this.EquippedWeapon != null && this.EquippedWeapon.BaseDefinition.Category == WeaponCategory.Smg);
            case GameStateConditionCodes.IsEquippedLauncher:
                return condition.CompareValue(this.EquippedWeapon != null && this.EquippedWeapon.BaseDefinition.Category == WeaponCategory.Launcher);
            case GameStateConditionCodes.IsHoldingKnife:
                return false;
        }
        return false;
    }

    /// <summary>
    /// Resets the player's augment cache and the cache of each weapon that is present. Call it
    /// after weapons, skills or buffs change so stats are collected again.
    /// </summary>
    public void RebuildAugmentCaches()
    {
        this.Settings.ResetAugmentCache();
        if (this.PrimaryWeapon != null)
        {
            this.PrimaryWeapon.Settings.ResetAugmentCache();
        }
        if (this.SecondaryWeapon != null)
        {
            this.SecondaryWeapon.Settings.ResetAugmentCache();
        }
        if (this.MeleeWeapon != null)
        {
            this.MeleeWeapon.Settings.ResetAugmentCache();
        }
        if (this.GrenadeWeapon != null)
        {
            this.GrenadeWeapon.Settings.ResetAugmentCache();
        }
        if (this.SpecialWeapon != null)
        {
            this.SpecialWeapon.Settings.ResetAugmentCache();
        }
    }

    /// <summary>
    /// Initial setup from the server's create message. It has to run after Awake, which creates
    /// MeshLoader, Buffs and the histories used here.
    /// </summary>
    public void BindToServerObject(CreateRemotePlayer playerData)
    {
        this.ServerId = playerData.PlayerId;
        this.AccountName = playerData.Name;
        this.AccountId = playerData.AccountId;

        this.gameObject.name = "RemotePlayer - " + playerData.Name;

        this.Health = playerData.Health;
        // FullHealth starts equal to the health in the snapshot. Later state updates overwrite it
        // with the server's value.
        this.FullHealth = playerData.Health;
        this.Armor = playerData.Armor;

        this.WaitingToRespawn = playerData.WaitingToRespawn;

        // Both histories restart at the spawn values, so interpolation doesn't blend in positions
        // from before this bind.
        this.PositionHistory.Reset(playerData.Position);
		this.LookAtHistory.Reset(playerData.LookAt);
        this.lastPositionalUpdateTimestamp = playerData.Timestamp;
        this.Team = playerData.Team;

        this.AvatarLoadoutData = playerData.AvatarLoadout;

        // The team-skin suffix is "_blue" when this player is on the local player's team and
        // "_red" otherwise. It stays empty when the loadout doesn't use team skins or there's no
        // local player.
        string teamString = string.Empty;
        if (this.AvatarLoadoutData.TeamSkin && LocalPlayer.Instance != null)
        {
            TwitchTeams localTeam = LocalPlayer.Instance.Team;
            if (localTeam == this.Team)
            {
                teamString = "_blue";
            }
            else
            {
                teamString = "_red";
            }
        }
        this.MeshLoader.SetMeshBodyParts(playerData.AvatarLoadout, teamString);

        // A MinimapObject is added only if one isn't already present, so binding twice doesn't add
        // a second component.
        if (this.gameObject.GetComponent<MinimapObject>() == null)
        {
            this.gameObject.AddComponent<MinimapObject>();
        }
        this.gameObject.GetComponent<MinimapObject>().MinimapTarget.layer = 3;
        
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerAdded(this);

        foreach (var applyBuff in playerData.AppliedBuffs)
        {
            Buffs.ProcessApplyPlayerBuff(applyBuff, true);
        }
        // CurrentWeaponSlot is set before the loadout is applied, because SetWeaponLoadout
        // re-equips this slot if it ends up holding a weapon.
        this.CurrentWeaponSlot = playerData.CurrentWeaponSlot;
        this.SetPwnLoadout(playerData.PwnLoadout);
        this.SetWeaponLoadout(playerData.WeaponLoadout);
        this.SetSkills(playerData.Skills.Skills);
        // Runs after the buffs, weapons and skills are in place, so the first augment collection
        // sees all of them.
        this.RebuildAugmentCaches();

        // This will reset the animations for the weapon loadout
        this.animationComponent.Reset();
    }

    /// <summary>
    /// Does nothing while there's no connected session. Otherwise it places the player at the
    /// position history interpolated to the client simulation time and leaves the transform alone
    /// when no value can be produced.
    /// </summary>
    public void Update()
    {
        if (GameSession.Instance == null || !GameSession.Instance.Connected)
        {
            return;
        }
        Twitch.Math.Vector3 pos = default(Twitch.Math.Vector3);
        if (PositionHistory.TryGetInterpolatedValue(GameSession.Instance.ClientSimulationTimeInMS, ref pos))
        {
            transform.position = pos.ToUnityVector();
        }
    }

    public void LateUpdate()
    {
    }

    /// <summary>
    /// Needs GlobalGameData to be loaded. Crouching uses the crouch height with center x -0.19,
    /// standing uses the normal height with center x 0.13, and the radius is the same for both.
    /// </summary>
    public void UpdateCapsule()
    {
        if (GlobalGameData.Data != null)
        {
            this.CapsuleColl.radius = GlobalGameData.Data.GameSettings.Player.CapsuleRadius;
            if ((this.lastFlags & (int)PositionFlags.IsCrouching) > 0)
            {
                this.CapsuleColl.height = GlobalGameData.Data.GameSettings.Player.CapsuleCrouchHeight;
                this.CapsuleColl.center = new UnityEngine.Vector3(-0.19f, 0, 0);
            }
            else
            {
                this.CapsuleColl.height = GlobalGameData.Data.GameSettings.Player.CapsuleHeight;
                this.CapsuleColl.center = new UnityEngine.Vector3(0.13f, 0, 0);
            }
        }
    }

    /// <summary>
    /// A player in third-person ragdoll is never hostile. Without a session or local player, only
    /// the Free and Observer teams count as hostile. Otherwise the player is hostile when the local
    /// player is on Free or on a different team, so in Free mode everyone is hostile.
    /// </summary>
    public override bool IsHostile
    {
        get
        {
            if (this.ThirdPersonRagdoll) return false;
            if (GameSession.Instance == null || LocalPlayer.Instance == null)
            {
                return this.Team == TwitchTeams.Free || this.Team == TwitchTeams.Observer;
            }

            if ((LocalPlayer.Instance.Team == TwitchTeams.Free || LocalPlayer.Instance.Team != this.Team))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Applies each action in the message in order. A null action list does nothing, and action
    /// codes not handled here are ignored.
    /// </summary>
    public void ProcessUpdateRemotePlayerActions(UpdateRemotePlayerActions message)
    {
        if (message.Actions != null)
        {
            foreach (var obj in message.Actions)
            {
                switch (obj.Code)
                {
                    case ServerToRemotePlayer.ActionCodes.PingUpdate:
                        var pingUpdate = obj as ServerToRemotePlayer.PingUpdate;
                        this.Ping = pingUpdate.Ping;
                        GameSession.Instance.ScoreboardData.UpdatePlayerPing(this.ServerId, this.Ping);
                        break;
                    // A teleport, not a movement. The position history is reset to the new point
                    // and the transform is set directly, so the player isn't interpolated from the
                    // old position to the new one.
                    case ServerToRemotePlayer.ActionCodes.ChangePosition:
                        var changePosition = obj as ServerToRemotePlayer.ChangePosition;
                        this.CharacterMesh.updateWhenOffscreen = false;
                        this.PositionHistory.Reset(changePosition.Position);
                        this.CharacterMesh.updateWhenOffscreen = true;
                        base.transform.position = changePosition.Position.ToUnityVector();
                        base.transform.rotation = UnityEngine.Quaternion.LookRotation(changePosition.LookAt.ToUnityVector());
                        break;
                    // Starts a pwn by this player. If the local player is among the targets, the
                    // session is told how long it lasts.
                    case ServerToRemotePlayer.ActionCodes.PlayPwn:
                        var playPwn = obj as ServerToRemotePlayer.PlayPwn;
                        string pwnId = playPwn.PwnID;
                        float pwnDuration = playPwn.Duration;
                        bool localIsTargeted = LocalPlayer.Instance != null && playPwn.TargetedPlayerIDs.Contains(LocalPlayer.Instance.ServerId);
                        if (localIsTargeted)
                        {
                            GameSession.Instance.HandleGettingPwned(pwnDuration);
                        }
                        // Any pwn sound left from an earlier pwn is stopped and destroyed before
                        // the new one starts.
                        if (this.pwnSound != null)
                        {
                            this.pwnSound.GetComponent<AudioSource>().Stop();
                            UnityEngine.Object.Destroy(this.pwnSound);
                            this.pwnSound = null;
                        }
                        // Uses DefaultPwnResource unless a cached bundle for this pwn ID carries
                        // its own PwnResource.
                        PwnResource data = DefaultPwnResource;
                        GameObject pwnBundle = AssetManager.TryGetCachedBundle(pwnId);
                        if (pwnBundle != null)
                        {
                            if (pwnBundle.GetComponent<PwnResource>() != null)
                            {
                                data = pwnBundle.GetComponent<PwnResource>();
                            }
                        }
                        if (data != null)
                        {
                            if (data.PwnSound != null)
                            {
                                AudioSource src = data.PwnSound.GetComponent<AudioSource>();
                                SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(src.clip, WorldAudioManager.AudioSourceType.Pwn, transform.position, transform);
                            }
                            this.animationComponent.PlayPwnAnimation(data.PwnAnimation, pwnDuration, data.LoopAnimation);
                            // The equipped weapon's effects are hidden while the pwn animation
                            // plays. FinishedPwn shows them again.
                            if (EquippedWeapon != null && EquippedWeapon.WeaponFx != null)
                            {
                                this.EquippedWeapon.WeaponFx.IsVisible = false;
                            }
                        }

                        break;
                    // For a pwn that has ended, only the local player's own part (achievement
                    // event, isBeingPwned flag, session notice) depends on being a target.
                    // Stopping the animation and showing the weapon always happen.
                    case ServerToRemotePlayer.ActionCodes.FinishedPwn:
                        var finishPwn = obj as ServerToRemotePlayer.FinishedPwn;
                        foreach (int playerId in finishPwn.TargetedPlayerIDs)
                        {
                            if (LocalPlayer.Instance != null && playerId == LocalPlayer.Instance.ServerId)
                            {
                                SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.EnemyPwnFinished, null);
                                LocalPlayer.Instance.isBeingPwned = false;
                                GameSession.Instance.HandleStoppdGettingPwned(finishPwn.Succeeded);
                                // This break leaves only the foreach over targets, not the switch,
                                // so the animation stop below still runs.
                                break;
                            }
                        }
                        this.animationComponent.StopPwnAnimation();
                        if (EquippedWeapon != null && EquippedWeapon.WeaponFx != null)
                        {
                            this.EquippedWeapon.WeaponFx.IsVisible = true;
                        }
                        if (finishPwn.Succeeded == false && this.pwnSound != null)
                        {
                            this.pwnSound.GetComponent<AudioSource>().Stop();
                        }
                        break;
                    // Kill messages are dropped during EndOfRound. Otherwise the death animation
                    // plays, buff effects are turned off, and the player may open a window in
                    // which it can be pwned.
                    case ServerToRemotePlayer.ActionCodes.Killed:
                        if (GameSession.Instance.GameplayState == GameplayStates.EndOfRound) break;
                        var killedData = obj as ServerToRemotePlayer.Killed;
                        int killerId = killedData.KillerID;
                        var flags = killedData.DamageFlags;
                        var weaponKilledById = killedData.KillingWeaponID;
                        float secondsUntilRespawn = killedData.SecondsUntilRespawn;
                        float killAngle = 0f;
                        bool getPoints = false;
                        UnityEngine.Vector3 rayToKillResult = UnityEngine.Vector3.zero;
                        RemotePlayer killer;
                        // The killer is looked up among remote players first and then compared
                        // with the local player. An unknown killer leaves the kill angle at 0.
                        if (GameSession.Instance.RemotePlayers.TryGetValue(killerId, out killer))
                        {
                            getPoints = true;
                            rayToKillResult = this.transform.position - killer.transform.position;
                        }
                        else if (LocalPlayer.Instance != null && killerId == LocalPlayer.Instance.ServerId)
                        {
                            getPoints = true;
                            rayToKillResult = this.transform.position - LocalPlayer.Instance.transform.position;
                        }
                        
                        if (getPoints)
                        {
                            // The angle is measured on the horizontal plane only, so the height of
                            // the ray and of the look-at is dropped.
                            rayToKillResult.y = 0;
                            Twitch.Math.Vector3 playerLookAt = default(Twitch.Math.Vector3);
                            if (this.LookAtHistory.TryGetInterpolatedValue(GameSession.Instance.ClientSimulationTimeInMS, ref playerLookAt))
                            {
                                playerLookAt.Y = 0; // remove y axis
                                //calculate an orthogonal of the look at for signing the angle
                                Twitch.Math.Vector3 playerLookAtOrthoganol = new Twitch.Math.Vector3(playerLookAt.Z, 0, -playerLookAt.X);
                                // The sign comes from the side of the look-at line the ray falls
                                // on. Example: look-at (0,0,1) gives the orthogonal (1,0,0). A ray
                                // of (1,0,0) has dot 1 and keeps +90 degrees, while (-1,0,0) has
                                // dot -1 and becomes -90.
                                float dotProduct = Twitch.Math.Vector3.Dot(playerLookAtOrthoganol, rayToKillResult.ToTwitchVector());
                                killAngle = UnityEngine.Vector3.Angle(rayToKillResult, playerLookAt.ToUnityVector());
                                if (dotProduct < 0)
                                {
                                    killAngle *= -1f;
                                }
                            }
                        }
                        this.PlayDeathAnimation(flags, killAngle, weaponKilledById);

                        this.BuffEffectManager.DisableAllEffects();

                        // The pwnable window opens when this player is a terminator or the local
                        // player made the kill. It lasts until the respawn time, and the capsule
                        // is flattened to 0.1 height.
                        if (this.IsTerminator ||
                            (LocalPlayer.Instance != null && killerId == LocalPlayer.Instance.ServerId))
                        {
                            PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(this, true, secondsUntilRespawn);

                            this.pwnableUntill = UnityEngine.Time.time + secondsUntilRespawn;
                            this.CapsuleColl.height = 0.1f;
                        }
                        else
                        {
                            // -1 marks that no pwnable window is open. Respawn sets the same
                            // value.
                            this.pwnableUntill = -1;
                        }

                        break;
                    // Shows the player again, clears the UI's pwn state and resets the animations.
                    // UpdateCapsule then restores the collider size that the Killed action may
                    // have flattened.
                    case ServerToRemotePlayer.ActionCodes.Respawn:
                        this.IsVisible = true;
                        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(this, false, -1);
                        this.animationComponent.Reset();
                        this.WaitingToRespawn = false;
                        this.UpdateCapsule();
                        this.pwnableUntill = -1;
                        break;
                    case ServerToRemotePlayer.ActionCodes.ChangeWeapon:
                        ChangeWeapon changeWeapon = obj as ChangeWeapon;
                        this.SetEquippedWeapon(changeWeapon.WeaponSlot);
                        break;
                    case ServerToRemotePlayer.ActionCodes.ChangeTeam:
                        var changeTeam = obj as ServerToRemotePlayer.ChangeTeam;
                        // The localized message and the log entry are made only when the team
                        // really changes. The team, the scoreboard and the team visuals are
                        // updated either way.
                        if (this.Team != changeTeam.Team)
                        {
                            string msg = string.Format(LocDataManager.GetString(LocStrings.PLAYER_NAME_SWITCHED_TEAMS_TO), this.AccountName);
                            Debug.Log("Received ChangeTeam Action for " + this.AccountName + " from " + this.Team + " to " + changeTeam.Team);
                        }
                        this.Team = changeTeam.Team;
                        GameSession.Instance.ScoreboardData.UpdatePlayerTeam(this.ServerId, this.Team);
                        this.OnTeamChanged();
                        break;

                    case ServerToRemotePlayer.ActionCodes.ChangeWeaponLoadout:
                        ChangeWeaponLoadout changeLoadout = obj as ChangeWeaponLoadout;
                        this.SetWeaponLoadout(changeLoadout.WeaponLoadout);
                        break;

                    // Uses the same team-skin suffix rule as BindToServerObject, based on the team
                    // this player has when the message arrives.
                    case ServerToRemotePlayer.ActionCodes.ChangeAvatarLoadout:
                        ChangeAvatarLoadout changeAvatarLoadout = obj as ChangeAvatarLoadout;

                        string teamString = string.Empty;
                        if (changeAvatarLoadout.AvatarLoadout.TeamSkin && LocalPlayer.Instance != null)
                        {
                            var localTeam = LocalPlayer.Instance.Team;
                            if (localTeam == this.Team)
                            {
                                teamString = "_blue";
                            }
                            else
                            {
                                teamString = "_red";
                            }
                        }
                        this.MeshLoader.SetMeshBodyParts(changeAvatarLoadout.AvatarLoadout, teamString);
                        break;

                    case ServerToRemotePlayer.ActionCodes.ChangePlayerSkills:
                        ChangePlayerSkills skillChange = obj as ChangePlayerSkills;
                        this.SetSkills(skillChange.SkillsData.Skills);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Takes the newest state from the server. Updates older than the last accepted timestamp are
    /// dropped, while one with an equal timestamp is still applied.
    /// </summary>
    public void ProcessUpdateRemotePlayerState(UpdateRemotePlayerState message)
    {
        // While IgnorePlayerStateUpdates is set, every state update is discarded, including its
        // health and flags.
        if (IgnorePlayerStateUpdates) return;
        if (message.Timestamp < this.lastPositionalUpdateTimestamp)
        {
            return;
        }
        this.lastPositionalUpdateTimestamp = message.Timestamp;
        this.Health = message.Health;
        this.Armor = message.Armor;
        this.FullHealth = message.FullHealth;


        PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerUpdateHealth(this);

        // New samples go into the histories first, so the interpolation below can already use
        // them.
        this.PositionHistory.Add(message.Position, message.Timestamp);
        this.LookAtHistory.Add(message.LookAt, message.Timestamp);
        {
            // The movement passed to the animation is the interpolated position now minus the
            // position 50 ms earlier. If the current value can't be produced it counts as zero,
            // and if the earlier one can't, the delta becomes zero.
            Twitch.Math.Vector3 currentPos = default(Twitch.Math.Vector3);
            if (!this.PositionHistory.TryGetInterpolatedValue(GameSession.Instance.ClientSimulationTimeInMS, ref currentPos))
            {
                currentPos = Twitch.Math.Vector3.Zero;
            }

            Twitch.Math.Vector3 prevPos = Twitch.Math.Vector3.Zero;
            if (!this.PositionHistory.TryGetInterpolatedValue(GameSession.Instance.ClientSimulationTimeInMS - 50, ref prevPos))
            {
                prevPos = currentPos;
            }


            this.animationComponent.AnimatePlayerAction((PlayerFlags)message.Flags, message.LookAt.ToUnityVector(), (currentPos - prevPos).ToUnityVector());
        }

        var isReloading = (message.Flags & (int)PositionFlags.IsMaximizeMoveSpeed) > 0;
        var wasReloading = (lastFlags & (int)PositionFlags.IsMaximizeMoveSpeed) > 0;
        if (isReloading && !wasReloading && this.EquippedWeapon != null)
        {
            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(this.EquippedWeapon.WeaponFx.reloadSoundClip, WorldAudioManager.AudioSourceType.Reload, this.transform);
        }

        // The was-values are read from lastFlags before it is overwritten below, so jump, land and
        // sprint sounds fire only on the update where a bit changes.
        bool isInAir = (message.Flags & (int)PositionFlags.IsInAir) > 0;
        bool wasInAir = (lastFlags & (int)PositionFlags.IsInAir) > 0;
        bool isWalking = (message.Flags & (int)PositionFlags.IsSliding) > 0;
        bool isSprinting = (message.Flags & (int)PositionFlags.IsOnGround) > 0;
        bool wasSprinting = (lastFlags & (int)PositionFlags.IsOnGround) > 0;
        bool isCrouching = (message.Flags & (int)PositionFlags.IsCrouching) > 0;
        bool wasCrouching = (lastFlags & (int)PositionFlags.IsCrouching) > 0;

        if (isWalking) movementSound.RemoteWalk();
        if (isSprinting) movementSound.Run();
        if (!isWalking && !isSprinting) movementSound.Stop();

        // Stored before the crouch check further down, because UpdateCapsule reads lastFlags and
        // must see the new bits.
        this.lastFlags = message.Flags;
        // Only one transition sound plays per update: takeoff, then landing, then a sprint start,
        // in that order of priority.
        if (isInAir && !wasInAir)
        {
            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(this.JumpClip, MasterMixerManager.Instance.jumpMixer, WorldAudioManager.AudioSourceType.Jump, this.transform);
            this.SprintSound.GetComponent<AudioSource>().Stop();
        }
        else if (wasInAir && !isInAir)
        {
            movementSound.Land();
            this.SprintSound.GetComponent<AudioSource>().Stop();
        }
        else if (isSprinting && !wasSprinting)
        {
            this.SprintSound.GetComponent<AudioSource>().Play();
            this.LandSound.GetComponent<AudioSource>().Stop();
        }

        // The sprint loop is stopped on every update in which the sprint bit isn't set, whatever
        // transition happened above.
        if (!isSprinting)
        {
            this.SprintSound.GetComponent<AudioSource>().Stop();
        }
        // The capsule is resized only when the crouch bit actually changes.
        if (isCrouching != wasCrouching)
        {
            this.UpdateCapsule();
        }
    }

    /// <summary>
    /// Refreshes all the team-based visuals. Both the silhouette color and the layer come from
    /// IsHostile.
    /// </summary>
    public void OnTeamChanged()
    {
        this.UpdateSilhouette();
        GameSession.Instance.ScoreboardData.UpdatePlayerTeam(this.ServerId, this.Team);
        this.UpdateLayer();
    }

    /// <summary>
    /// Hostile players use the layer the object started with in Awake, and every other player moves
    /// to the "Ragdoll" layer.
    /// </summary>
    private void UpdateLayer()
    {
        int newLayer = this.RagdollLayer;
        if (this.IsHostile)
        {
            newLayer = this.HostileLayer;
        }
        this.gameObject.layer = newLayer;
    }

    /// <summary>
    /// Passing a null weapon material counts as going back to the defaults. That turns
    /// usingDefaultMaterials back on so silhouette updates apply again.
    /// </summary>
    public void ApplyMaterialEffect(Material[] smrMaterials, Material weaponMat)
    {
        this.usingDefaultMaterials = weaponMat == null;
        this.CharacterMesh.sharedMaterials = smrMaterials;
        // Apply to weapon models
        if (this.PrimaryWeapon != null)
        {
            this.PrimaryWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
        if (this.SecondaryWeapon != null)
        {
            this.SecondaryWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
        if (this.MeleeWeapon != null)
        {
            this.MeleeWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
        if (this.SpecialWeapon != null)
        {
            this.SpecialWeapon.WeaponFx.ApplyMaterialEffect(weaponMat);
        }
    }

    /// <summary>
    /// Restores the materials captured by the last BuildEffectMaterials and clears the effect
    /// material on the weapons.
    /// </summary>
    public void ResetMeshMaterials()
    {
        this.ApplyMaterialEffect(defaultMaterials, null);
    }

    /// <summary>
    /// Like GetWeaponInSlot, a slot value not listed here changes nothing.
    /// </summary>
    private void SetWeaponInSlot(WeaponSlots slot, RemotePlayerWeapon weapon)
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
    /// Brings one slot in line with the server data. Missing data or an empty weapon ID clears the
    /// slot. The same weapon with the same mods keeps its existing instance, and anything else
    /// destroys the old model and builds a new one.
    /// </summary>
    public void SetPlayerWeaponDataInSlot(WeaponSlots slot, PlayerWeaponData playerWeaponData)
    {
        var prevWeapon = this.GetWeaponInSlot(slot);
        if (playerWeaponData == null || string.IsNullOrEmpty(playerWeaponData.WeaponID))
        {
            if (prevWeapon != null)
            {
                this.animationComponent.UnequipWeapon(prevWeapon.WeaponAnimations);
                GameObject.DestroyImmediate(prevWeapon.WeaponGO);
            }
            this.SetWeaponInSlot(slot, null);
            return;
        }

        // Check if we are replacing with the existing weapon instance
        bool shouldReplace = prevWeapon != null && prevWeapon.WeaponId == playerWeaponData.WeaponID &&
            prevWeapon.AttachedMods.Count == playerWeaponData.Mods.Count;
        // Example: the old weapon has {Scope: "a"}. New data {Scope: "a"} keeps it, while {Scope:
        // "b"}, a different key, or a different mod count builds it again.
        if (shouldReplace)
        {
            // Check mods aren't different
            foreach (KeyValuePair<WeaponModCategory, string> item in playerWeaponData.Mods)
            {
                if (!prevWeapon.AttachedMods.ContainsKey(item.Key) ||
                    prevWeapon.AttachedMods[item.Key] != item.Value)
                {
                    shouldReplace = false;
                    break;
                }
            }
        }

        if (shouldReplace) return; // No need to create a new instance

        // Set only when a new weapon instance is about to be built, not when the existing one is
        // kept.
        LocalPlayer.RunMemoryCleanupOnRespawn = true;

        // Cleanup prev instance
        if (prevWeapon != null)
        {
            this.animationComponent.UnequipWeapon(prevWeapon.WeaponAnimations);
            GameObject.DestroyImmediate(prevWeapon.WeaponGO);
        }

        // Create new weapon model & weapon instance
        var weaponModelGO = WeaponLazyLoader.GetNewWeaponInstanceGO(playerWeaponData.WeaponID);

        // The model comes with a WeaponScript and shader triggers, and both are removed here.
        // WeaponShaderTrigger components are searched in inactive children too.
        var weaponScript = weaponModelGO.GetComponent<WeaponScript>();
        UnityEngine.Object.DestroyImmediate(weaponScript);
        var weaponFx = weaponModelGO.GetComponent<WeaponFx>();
        var shaderTriggers = weaponModelGO.GetComponentsInChildren<WeaponShaderTrigger>(true);
        foreach (var obj in shaderTriggers)
        {
            UnityEngine.Object.DestroyImmediate(obj);
        }

        // The weapon model goes on the "Default" layer stored in Awake, not on the player's own
        // layer.
        GameObjectUtilities.SetLayerRecursively(weaponModelGO, this.WeaponLayer);

        // Set parent to proper transform
        if (weaponFx.HoldInHand == WeaponFx.WeaponHeldIn.Right)
        {
            // WeaponFx.HoldInHand chooses the hand bone. Any value other than Right uses the left
            // hand.
            weaponModelGO.transform.parent = this.RightWeaponTransform;
        }
        else
        {
            weaponModelGO.transform.parent = this.LeftWeaponTransform;
        }

        // The transform is reset inside the hand bone, with a small fixed offset along local x.
        weaponModelGO.transform.localPosition = new UnityEngine.Vector3(-0.035f, 0, 0);
        weaponModelGO.transform.localRotation = UnityEngine.Quaternion.identity;
        weaponModelGO.transform.localScale = UnityEngine.Vector3.one;

        // Models whose rotations aren't marked as cleaned get an extra fixed rotation and a
        // mirrored scale of -1 on all axes.
        if (!weaponFx.CleanedRotations)
        {
            weaponModelGO.transform.Rotate(new UnityEngine.Vector3(270,90 ,90));
            weaponModelGO.transform.localScale = UnityEngine.Vector3.one * -1;
        }

        // The effects are set up with the new weapon's own settings, and only then is the weapon
        // stored in its slot.
        var remoteWeapon = new RemotePlayerWeapon(weaponModelGO, this, playerWeaponData);
        remoteWeapon.WeaponFx.Init(playerWeaponData, remoteWeapon.Settings);

        this.SetWeaponInSlot(slot, remoteWeapon);
    }

    /// <summary>
    /// Rebuilds the effect materials for the mesh that is now in place.
    /// </summary>
    public void MeshBuilt()
    {
        this.BuildEffectMaterials();
    }

    /// <summary>
    /// Applies all five slots. If the current slot ends up empty, Primary is equipped instead. If
    /// Primary is empty too, SetEquippedWeapon logs a warning and returns.
    /// </summary>
    public void SetWeaponLoadout(PlayerWeaponLoadoutData weaponLoadoutData)
    {
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Primary, weaponLoadoutData.PrimaryWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Secondary, weaponLoadoutData.SecondaryWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Melee, weaponLoadoutData.MeleeWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Grenade, weaponLoadoutData.GrenadeWeapon);
        this.SetPlayerWeaponDataInSlot(WeaponSlots.Special, weaponLoadoutData.SpecialWeapon);

        if (this.GetWeaponInSlot(this.CurrentWeaponSlot) != null)
        {
            this.SetEquippedWeapon(this.CurrentWeaponSlot);
        } else
        {
            this.SetEquippedWeapon(WeaponSlots.Primary);
        }

        // Buff material effects are applied again so the new weapon models pick them up.
        this.BuffEffectManager.UpdateMaterialEffects();
    }

    /// <summary>
    /// The slot is always stored. Weapon visibility is only changed while the player isn't a
    /// ragdoll, so a dead body doesn't show a weapon again.
    /// </summary>
    public void SetEquippedWeapon(WeaponSlots weaponSlot)
    {
        this.CurrentWeaponSlot = weaponSlot;
        if (!this.animationComponent.IsRagdoll)
        {
            if (PrimaryWeapon != null)
            {
                this.PrimaryWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Primary;
            }
            if (SecondaryWeapon != null)
            {
                this.SecondaryWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Secondary;
            }
            if (MeleeWeapon != null)
            {
                this.MeleeWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Melee;
            }
            if (GrenadeWeapon != null)
            {
                this.GrenadeWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Grenade;
            }
            if (this.SpecialWeapon != null)
            {
                this.SpecialWeapon.WeaponFx.IsVisible = weaponSlot == WeaponSlots.Special;
            }
        }

        if (this.EquippedWeapon == null)
        {
            UnityEngine.Debug.LogWarning("Remote player has no equipped weapon. Cannot set remote player weapon animations.");
            return;
        }

        // The animations are read again from the weapon model each time a weapon is equipped, then
        // handed to the animation component.
        this.EquippedWeapon.WeaponAnimations = this.EquippedWeapon.WeaponGO.GetComponentInChildren<RemoteWeaponAnimations>();
        this.animationComponent.EquipWeapon(this.EquippedWeapon.WeaponAnimations);
    }

    /// <summary>
    /// Shared by all remote players and keyed by pwn ID. The first sound stored for an ID stays,
    /// and nothing here removes entries.
    /// </summary>
    public static Dictionary<string, AudioItem> cachedPwnSounds = new Dictionary<string, AudioItem>();
    /// <summary>
    /// Loads each named pwn bundle into memory. Null or empty names are skipped, and sounds are
    /// cached as the loads complete.
    /// </summary>
    public void SetPwnLoadout(List<string> pwns)
    {
        foreach (string pwnBundle in pwns)
        {
            if (!string.IsNullOrEmpty(pwnBundle))
            {
                AssetManager.LoadBundleIntoMemory(pwnBundle, true, 1, null, (asset) =>
                {
                    PwnResource pwnRes = null;
                    if (asset.Prefab != null)
                    {
                        pwnRes = asset.Prefab.GetComponent<PwnResource>();
                    }
                    // Assets without a prefab, or without a PwnResource on it, are ignored.
                    if (pwnRes != null)
                    {
                        if (!cachedPwnSounds.ContainsKey(pwnRes.PwnId))
                        {
                            cachedPwnSounds.Add(pwnRes.PwnId, pwnRes.PwnSound);
                        }
                    }
                });
            }
        }
    }
    public bool IsLoading { get { return this.MeshLoader.IsLoading; } }
    /// <summary>
    /// While the mesh is still loading, the materials stay as they are. The buff material effects
    /// and a forced silhouette refresh always run.
    /// </summary>
    public void BuildEffectMaterials()
    {
        if (!this.IsLoading)
        {

            // Materials whose shader name ends in "Character" are swapped for a copy merged with
            // the silhouette material. Each copy is added to MaterialsToDestroy.
            this.defaultMaterials = (Material[])this.CharacterMesh.sharedMaterials.Clone();
            int defaultMatCount = this.defaultMaterials.Length;
            for (int i = 0; i < defaultMatCount; i++)
            {
                if (this.defaultMaterials[i].shader.name.EndsWith("Character"))
                {
                    defaultMaterials[i] = MaterialUtilities.MergeMaterial(GlobalResources.GetGlobalResources().Materials.CharacterWithSilhouette, defaultMaterials[i]);
                    this.MaterialsToDestroy.Add(defaultMaterials[i]);
                }
            }
            this.CharacterMesh.sharedMaterials = this.defaultMaterials;
        }
        this.BuffEffectManager.UpdateMaterialEffects();
        this.UpdateSilhouette();
    }

    /// <summary>
    /// Re-applies the current scale with force, so color and width are written even when the scale
    /// hasn't changed.
    /// </summary>
    public void UpdateSilhouette()
    {
        this.UpdateSilhouetteScale(this.silhoutteScale, true);
    }

    public override void UpdateSilhouetteScale(float percent)
    {
        this.UpdateSilhouetteScale(percent, false);
    }

    /// <summary>
    /// Without force, nothing happens when the scale is about the same or effect materials have
    /// replaced the defaults. Example: an enemy at percent 0.5 gets width 2 * 0.5 = 1, and percent
    /// 0 gives a clear color with width 0.
    /// </summary>
    private void UpdateSilhouetteScale(float percent, bool force)
    {
        if (Mathf.Approximately(this.silhoutteScale, percent) || !this.usingDefaultMaterials)
        {
            if (!force)
            {
                return;
            }
        }

        Color col = this.FriendlySilhouetteColor;
        float width = this.FriendlySilhouetteWidth;
        if (this.IsHostile)
        {
            col = this.EnemySilhouetteColor;
            width = this.EnemySilhouetteWidth;
        }

        width *= percent;

        if (percent == 0)
        {
            col = Color.clear;
            width = 0;
        }

        // Only the default material set is changed, so a material effect in use elsewhere keeps
        // its look.
        foreach (var material in this.defaultMaterials)
        {
            material.SetColor("_SilhoutteTopColor", col);
            material.SetFloat("_SilhoutteWidth", width);
        }

        this.silhoutteScale = percent;
    }

    /// <summary>
    /// The look direction interpolated to the client simulation time, or zero when the history
    /// can't produce one. Needs a GameSession.
    /// </summary>
    public UnityEngine.Vector3 LookAt
    {
        get
        {
            Twitch.Math.Vector3 ret = default(Twitch.Math.Vector3);
            if (this.LookAtHistory.TryGetInterpolatedValue(GameSession.Instance.ClientSimulationTimeInMS, ref ret))
            {
                return ret.ToUnityVector();
            }
            return UnityEngine.Vector3.zero;
        }
    }

    public float GetPwnProgress()
    {
        return this.animationComponent.GetPwnProgress();
    }

    /// <summary>
    /// Hides the equipped weapon and turns the capsule collider back on before the death animation
    /// plays. The animation component is always called with true as its last argument.
    /// </summary>
    public void PlayDeathAnimation(DamageFlags flags, float killAngle, string weaponKilledById, bool forceAnim = false)
    {
        if (this.EquippedWeapon != null && this.EquippedWeapon.WeaponFx != null)
        {
            this.EquippedWeapon.WeaponFx.IsVisible = false;
        }

        this.CapsuleColl.enabled = true;
        this.animationComponent.PlayDeathAnimation(flags, killAngle, weaponKilledById, true);
    }

    /// <summary>
    /// Players that are still dead when a round starts are hidden.
    /// </summary>
    public void OnRoundStart()
    {
        if (this.IsDead)
        {
            this.IsVisible = false;
        }
    }

    public void OnRoundEnd()
    {
    }

    /// <summary>
    /// A ragdoll hides the weapon and turns off the capsule, and turning it off reverses both. The
    /// layer is worked out again from IsHostile afterwards.
    /// </summary>
    public void EnableRagdoll(bool ragdoll)
    {
        if (this.EquippedWeapon != null && this.EquippedWeapon.WeaponFx != null)
        {
            this.EquippedWeapon.WeaponFx.IsVisible = !ragdoll;
        }
        this.animationComponent.EnableRagdoll(ragdoll);
        this.CapsuleColl.enabled = !ragdoll;
        this.UpdateLayer();
    }

    /// <summary>
    /// Each visual effect of the buff gets one reference in the effect manager. HandleBuffRemoved
    /// releases the same list.
    /// </summary>
    private void HandleBuffApplied(PlayerBuff buff)
    {
        var def = GlobalGameData.Data.GetBuff(buff.Id);
        foreach (var vfx in def.VisualEffects)
        {
            this.BuffEffectManager.AddEffectReference(vfx);
        }
    }

    private void HandleBuffRemoved(PlayerBuff buff)
    {
        var def = GlobalGameData.Data.GetBuff(buff.Id);
        foreach (var vfx in def.VisualEffects)
        {
            this.BuffEffectManager.RemoveEffectReference(vfx);
        }
    }

    /// <summary>
    /// Replaces the whole skill list rather than merging. The augment cache isn't reset here.
    /// </summary>
    public void SetSkills(IEnumerable<short> skills)
    {
        this.Skills.Clear();
        foreach (var sk in skills)
        {
            this.Skills.Add(sk);
        }
    }

    /// <summary>
    /// The radius depends on the crouch bit. The center is the head position moved along the right
    /// axis of the head's parent by HeadSphereYOffset.
    /// </summary>
    public override Twitch.Math.Sphere GetHeadshotSphere()
    {
        Twitch.Math.Sphere capsule = new Twitch.Math.Sphere();
        if ((this.lastFlags & (int)PositionFlags.IsCrouching) > 0)
        {
            capsule.Radius = GlobalGameData.Data.GameSettings.Player.HeadSphereCrouchRadius;
        }
        else
        {
            capsule.Radius = GlobalGameData.Data.GameSettings.Player.HeadSphereRadius;
        }

        capsule.Center = (this.HeadTransform.position - (this.HeadTransform.parent.right * GlobalGameData.Data.GameSettings.Player.HeadSphereYOffset)).ToTwitchVector();

        return capsule;
    }

    /// <summary>
    /// Centered on the pelvis, with a radius chosen from the crouch bit.
    /// </summary>
    public override Twitch.Math.Sphere GetNutshotSphere()
    {
        Twitch.Math.Sphere capsule = new Twitch.Math.Sphere();
        if ((this.lastFlags & (int)PositionFlags.IsCrouching) > 0)
        {
            capsule.Radius = GlobalGameData.Data.GameSettings.Player.NutSphereCrouchRadius;
        }
        else
        {
            capsule.Radius = GlobalGameData.Data.GameSettings.Player.NutSphereRadius;
        }

        capsule.Center = (this.PelvisTransform.position).ToTwitchVector();

        return capsule;
    }

    #region IMinimapController

    /// <summary>
    /// Dead players, and any call made without a session or local player, give false. After that,
    /// the checks in order are: same non-Free team, the visible-to-enemies setting, pwning, being a
    /// beacon, holding the special weapon, and firing within the last few seconds.
    /// </summary>
    public bool IsVisibleOnMinimap()
    {
        if (this.IsDead ||
            GameSession.Instance == null ||
            LocalPlayer.Instance == null)
        {
            return false;
        }

        if (LocalPlayer.Instance.Team == this.Team && this.Team != TwitchTeams.Free)
        {
            return true;
        }

        if (this.Settings.VisibleOnMinimapToEnemies.GetValue())
        {
            return true;
        }

        if (this.animationComponent != null && this.animationComponent.IsPwning)
        {
            return true;
        }

        if (this.Nameplate != null && this.Nameplate.IsBeacon)
        {
            return true;
        }

        if (this.CurrentWeaponSlot == WeaponSlots.Special)
        {
            return true;
        }

        //show enemies on minimap when they fire (for a fixed time)
        float showDuration = this.Settings.SecondsVisibleOnMinimapWhenFiring.GetValue();
        // lastTimeShotFired is set by Fire. The length of the window comes from the player
        // settings.
        if (UnityEngine.Time.time < this.lastTimeShotFired + showDuration)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A beacon nameplate switches to the beacon texture.
    /// </summary>
    public UnityEngine.Texture2D GetMinimapIcon()
    {
        if (this.Nameplate != null && this.Nameplate.IsBeacon)
        {
            return this.minimapBeaconTexture;
        }

        return this.minimapTexture;
    }

    /// <summary>
    /// Beacons are always white. On the Free team nobody is friendly, enemies get the enemy color,
    /// and a dead teammate is gray.
    /// </summary>
    public UnityEngine.Color GetMinimapIconColor()
    {
        if (this.Nameplate != null && this.Nameplate.IsBeacon)
        {
            return UnityEngine.Color.white;
        }

        if (GameSession.Instance == null ||
            LocalPlayer.Instance == null)
        {
            return this.EnemyMinimapColor;
        }

        bool isFriendlyToLocalPlayer =
            this.Team != TwitchTeams.Free && this.Team == LocalPlayer.Instance.Team;

        if (!isFriendlyToLocalPlayer)
        {
            return this.EnemyMinimapColor;
        }

        if (this.IsDead)
        {
            return UnityEngine.Color.gray;
        }

        return this.FriendlyMinimapColor;
    }

    public bool IsLockedToMinimapEdge()
    {
        if (this.Nameplate != null && this.Nameplate.IsBeacon)
        {
            return true;
        }

        return true;
    }

    public UnityEngine.Vector3 GetMinimapPosition()
    {
        return this.transform.position;
    }

    /// <summary>
    /// If the mesh is being rendered, the facing comes from the transform. Otherwise the
    /// interpolated LookAt is used. Example: a look of (1,0,0) is 90 degrees from forward, and its
    /// positive right component turns that into -90.
    /// </summary>
    public float GetMinimapRotation()
    {
        bool rendererIsVisible = true;
        if (this.CharacterMesh == null)
        {
            return 0f;
        }

        bool isInLocalSight = this.CharacterMesh.isVisible == rendererIsVisible;

        UnityEngine.Vector3 lookAt = isInLocalSight ?
            this.transform.forward :
            this.LookAt;
        float angle = UnityEngine.Vector3.Angle(UnityEngine.Vector3.forward, lookAt);
        float rightD = UnityEngine.Vector3.Dot(UnityEngine.Vector3.right, lookAt);
        if (rightD > 0)
        {
            angle *= -1;
        }

        return angle;
    }

    public float GetMinimapScale()
    {
        return 0.5f;
    }

    public UnityEngine.GameObject GetGameObject()
    {
        // Uses Unity's overloaded comparison, which is also true for a destroyed object, so a
        // destroyed player returns null.
        if (this == null) return null;
        return this.gameObject;
    }

    #endregion

    public void UpdateLocalPlayerDependencies()
    {
    }

    /// <summary>
    /// Shots from a slot without a weapon are ignored. If any hit flag marks a headshot, the
    /// effects are drawn as a head hit, and the time of the shot is stored for the minimap.
    /// </summary>
    public void Fire(WorldShotFired worldShotFired)
    {
        var weapon = GetWeaponInSlot(worldShotFired.WeaponSlot);
        if (weapon == null) return;
        bool isHeadHit = false;
        foreach (var hitFlag in worldShotFired.HitFlags)
        {
            if ((hitFlag & ShotHitFlags.IsHeadshot) > 0)
            {
                isHeadHit = true;
            }
        }
        weapon.WeaponFx.DrawRaysAndFx(worldShotFired.HitEndpoints.ToArray(), true, false, false, isHeadHit, null);
        lastTimeShotFired = Time.time;
    }
}
