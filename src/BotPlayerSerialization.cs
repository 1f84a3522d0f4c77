/*
 * Defines data records for creating and updating bot players, along with converters that turn the
 * bot weapon loadout and ammo records into PlayerWeaponLoadoutData and PlayerWeaponAmmoData.
 * CachedAugmentedBotSettings copies a set of values out of an AugmentedPlayerSettings once, when
 * it is constructed.
 */
using System;
using System.Collections.Generic;
using Photon;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using Twitch;

/// <summary>
/// This holds the full state needed to create a bot player. Its public fields are what a serializer
/// reads and writes.
/// </summary>
[Serializable]
public class CreateBotPlayer
{
    public List<ApplyPlayerBuff> AppliedBuffs;
    public int Armor;
    public BotAvatarLoadoutData AvatarLoadout;
    public WeaponSlots CurrentWeaponSlot;
    public PlayerFlags Flags;
    public int Health;
    public int FullHealth;
    public Vector3 LookAt;
    public string Name;
    public int PlayerId;
    public Vector3 Position;
    public List<string> PwnLoadout;
    public PlayerSkillsData Skills;
    public TwitchTeams Team;
    public int Timestamp;
    public bool WaitingToRespawn;
    public BotWeaponAmmoData WeaponAmmo;
    public BotWeaponLoadoutData WeaponLoadout;
}

[Serializable]
public class BotAvatarLoadoutData
{
    public BotAvatarPartData Arm;
    public BotAvatarPartData Chest;
    public BotAvatarPartData Hand;
    public BotAvatarPartData Head;
    public BotAvatarPartData Leg;
    public bool TeamSkin;
}

[Serializable]
public class BotAvatarPartData
{
    public float DefenseValue;
    public string ID;
}

[Serializable]
public class BotWeaponLoadoutData
{
    public BotWeaponData GrenadeWeapon;
    public BotWeaponData MeleeWeapon;
    public BotWeaponData PrimaryWeapon;
    public BotWeaponData SecondaryWeapon;
    public BotWeaponData SpecialWeapon;

    /// <summary>
    /// All five slots are converted, so every slot and its UnlockedNodes list must be non-null;
    /// constructing a List from null throws ArgumentNullException.
    /// </summary>
    public PlayerWeaponLoadoutData GetPlayerWeaponLoadout()
    {
        return new PlayerWeaponLoadoutData
        {
            GrenadeWeapon = GetPlayerWeaponLoadout(GrenadeWeapon),
            MeleeWeapon = GetPlayerWeaponLoadout(MeleeWeapon),
            PrimaryWeapon = GetPlayerWeaponLoadout(PrimaryWeapon),
            SecondaryWeapon = GetPlayerWeaponLoadout(SecondaryWeapon),
            SpecialWeapon = GetPlayerWeaponLoadout(SpecialWeapon)
        };
    }

    /// <summary>
    /// The result holds only the weapon ID and a new list copied from UnlockedNodes, so later edits
    /// to the bot list do not change it.
    /// </summary>
    private PlayerWeaponData GetPlayerWeaponLoadout(BotWeaponData botWeaponData)
    {
        return new PlayerWeaponData
        {
            WeaponID = botWeaponData.WeaponID,
            UnlockedNodes =
                new List<short>(botWeaponData.UnlockedNodes)
        };
    }
}

/// <summary>
/// Armor and health are shorts here, so values outside the short range cannot be stored. Position
/// and LookAt use Twitch.Math.Vector3, while Velocity uses the Unity Vector3.
/// </summary>
public class UpdateLocalBotState
{
    public short Armor;
    public PlayerFlags Flags;
    public short FullHealth;
    public short Health;
    public Twitch.Math.Vector3 LookAt;
    public int PlayerId;
    public Twitch.Math.Vector3 Position;
    public int Timestamp;
    public Vector3 Velocity;
}

[Serializable]
public class BotWeaponData
{
    public Dictionary<WeaponModCategory, string> Mods;
    public List<short> UnlockedNodes;
    public string WeaponID;

    /// <summary>
    /// The class defines no == operator, so this is a reference comparison. It is true only for the
    /// same instance, and two objects with equal contents compare false.
    /// </summary>
    public bool IsIdentical(BotWeaponData otherData)
    {
        return this == otherData;
    }
}

[Serializable]
public class BotWeaponAmmoData
{
    public int GrenadeWeapon;
    public int MeleeWeapon;
    public int PrimaryWeapon;
    public int SecondaryWeapon;
    public int SpecialWeapon;

    /// <summary>
    /// Each of the five ammo counts is copied into the matching player field.
    /// </summary>
    public PlayerWeaponAmmoData GetPlayerWeaponAmmoData()
    {
        return new PlayerWeaponAmmoData
        {
            GrenadeWeapon = GrenadeWeapon,
            MeleeWeapon = MeleeWeapon,
            PrimaryWeapon = PrimaryWeapon,
            SecondaryWeapon = SecondaryWeapon,
            SpecialWeapon = SpecialWeapon
        };
    }
}

/// <summary>
/// The constructor fills only 15 of these 32 fields, covering movement, stamina, minimap and jump
/// values. The rest keep their defaults of 0 or false unless code assigns them.
/// </summary>
public class CachedAugmentedBotSettings
{
    public float AirControlFactor;
    public float CameraFOVMultiplier;
    public float CrouchSpeedMultiplier;
    public float EnemyProjectileVisibilityScalar;
    public float FootstepVolume;
    public float GeneralPickupRange;
    public float Gravity;
    public bool  GrenadeVisibleOnMinimap;
    public float HealthRegenDelay;
    public float HealthRegenRate;
    public float IncomingDamageMultiplier;
    public float JumpStrength;
    public float MaxFallSpeed;
    public int   MaxHealth;
    public float MoveSpeedMultiplier;
    public float NameplateVisibilityRange;
    public float OutgoingDamageMultiplier;
    public float PWNRange;
    public float RunSpeed;
    public float SecondsTillRespawnMultiplier;
    public float SecondsVisibleOnMinimapWhenFiring;
    public float SpawnInvulnerabilitySeconds;
    public float SprintFOVChangeSeconds;
    public float SprintFOVMultiplier;
    public float SprintSpeedMultiplier;
    public float StaminaMax;
    public float StaminaRegenRate;
    public float StaminaRequiredToSprint;
    public float StaminaUsageRate;
    public int StartingArmor;
    public float StrafeSpeed;
    public bool  VisibleOnMinimapToEnemies;

    /// <summary>
    /// The fields are plain values, so they keep what GetValue returned here. A later change to
    /// Settings requires building a new instance.
    /// </summary>
    public CachedAugmentedBotSettings(AugmentedPlayerSettings Settings)
    {
        this.Gravity = Settings.Gravity.GetValue();
        this.RunSpeed = Settings.RunSpeed.GetValue();
        this.StrafeSpeed = Settings.StrafeSpeed.GetValue();
        this.MoveSpeedMultiplier = Settings.MoveSpeedMultiplier.GetValue();
        this.SprintSpeedMultiplier = Settings.SprintSpeedMultiplier.GetValue();
        this.CrouchSpeedMultiplier = Settings.CrouchSpeedMultiplier.GetValue();
        this.MaxFallSpeed = Settings.MaxFallSpeed.GetValue();
        this.AirControlFactor = Settings.AirControlFactor.GetValue();
        this.StaminaRequiredToSprint = Settings.StaminaRequiredToSprint.GetValue();
        this.StaminaMax = Settings.StaminaMax.GetValue();
        this.StaminaUsageRate = Settings.StaminaUsageRate.GetValue();
        this.StaminaRegenRate = Settings.StaminaRegenRate.GetValue();
        this.VisibleOnMinimapToEnemies = Settings.VisibleOnMinimapToEnemies.GetValue();
        this.SecondsVisibleOnMinimapWhenFiring = Settings.SecondsVisibleOnMinimapWhenFiring.GetValue();
        this.JumpStrength = Settings.JumpStrength.GetValue();
    }
}
