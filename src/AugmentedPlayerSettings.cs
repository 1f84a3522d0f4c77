using System;
using Twitch;

/// <summary>
/// Player stats read from the game's player settings, each held as a StatValue built against this
/// instance.
/// </summary>
public class AugmentedPlayerSettings : AugmentedSettings
{
	protected override object BaseSource
	{
		// Null until both GlobalGameData.Data and its GameSettings are set.
		get { return GlobalGameData.Data != null && GlobalGameData.Data.GameSettings != null ? GlobalGameData.Data.GameSettings.Player : null; }
	}

	public readonly StatValue<float> AirControlFactor;
	public readonly StatValue<float> CameraFOVMultiplier;
	public readonly StatValue<float> CrouchSpeedMultiplier;
	public readonly StatValue<float> EnemyProjectileVisibilityScalar;
	public readonly StatValue<float> Gravity;
	public readonly StatValue<float> HealthRegenDelay;
	public readonly StatValue<float> HealthRegenRate;
	public readonly StatValue<float> JumpStrength;
	public readonly StatValue<float> MaxFallSpeed;
	public readonly StatValue<float> MoveSpeedMultiplier;
	public readonly StatValue<float> PWNRange;
	public readonly StatValue<float> RunSpeed;
	public readonly StatValue<float> SecondsVisibleOnMinimapWhenFiring;
	public readonly StatValue<float> SprintFOVChangeSeconds;
	public readonly StatValue<float> SprintFOVMultiplier;
	public readonly StatValue<float> SprintSpeedMultiplier;
	public readonly StatValue<float> StaminaMax;
	public readonly StatValue<float> StaminaRegenRate;
	public readonly StatValue<float> StaminaRequiredToSprint;
	public readonly StatValue<float> StaminaUsageRate;
	public readonly StatValue<float> StrafeSpeed;
	/// <summary>
	/// Being bool, this is changed only by SetValue or by the sign of summed additive Values, never
	/// by multipliers.
	/// </summary>
	public readonly StatValue<bool> VisibleOnMinimapToEnemies;

	/// <summary>
	/// Each string is the stat key of its field. An augment whose Stat equals it, in any letter
	/// case, targets that stat through AugmentCache.HashStat.
	/// </summary>
	public AugmentedPlayerSettings(Action<AugmentCache> collectAugments, Func<GameStateCondition, bool> evaluateCondition) : base(collectAugments, evaluateCondition)
	{
		AirControlFactor = new StatValue<float>(this, "AirControlFactor");
		CameraFOVMultiplier = new StatValue<float>(this, "CameraFOVMultiplier");
		CrouchSpeedMultiplier = new StatValue<float>(this, "CrouchSpeedMultiplier");
		EnemyProjectileVisibilityScalar = new StatValue<float>(this, "EnemyProjectileVisibilityScalar");
		Gravity = new StatValue<float>(this, "Gravity");
		HealthRegenDelay = new StatValue<float>(this, "HealthRegenDelay");
		HealthRegenRate = new StatValue<float>(this, "HealthRegenRate");
		JumpStrength = new StatValue<float>(this, "JumpStrength");
		MaxFallSpeed = new StatValue<float>(this, "MaxFallSpeed");
		MoveSpeedMultiplier = new StatValue<float>(this, "MoveSpeedMultiplier");
		PWNRange = new StatValue<float>(this, "PWNRange");
		RunSpeed = new StatValue<float>(this, "RunSpeed");
		SecondsVisibleOnMinimapWhenFiring = new StatValue<float>(this, "SecondsVisibleOnMinimapWhenFiring");
		SprintFOVChangeSeconds = new StatValue<float>(this, "SprintFOVChangeSeconds");
		SprintFOVMultiplier = new StatValue<float>(this, "SprintFOVMultiplier");
		SprintSpeedMultiplier = new StatValue<float>(this, "SprintSpeedMultiplier");
		StaminaMax = new StatValue<float>(this, "StaminaMax");
		StaminaRegenRate = new StatValue<float>(this, "StaminaRegenRate");
		StaminaRequiredToSprint = new StatValue<float>(this, "StaminaRequiredToSprint");
		StaminaUsageRate = new StatValue<float>(this, "StaminaUsageRate");
		StrafeSpeed = new StatValue<float>(this, "StrafeSpeed");
		VisibleOnMinimapToEnemies = new StatValue<bool>(this, "VisibleOnMinimapToEnemies");
	}
}
