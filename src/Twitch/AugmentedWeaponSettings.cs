using System;

namespace Twitch
{
	/// <summary>
	/// Weapon stats resolved by name through AugmentedSettings, with the weapon definition as the
	/// base source. Each StatValue stores only its name and this owner, so every read asks Resolve
	/// again and sees the augments and conditions as they stand at that moment.
	/// </summary>
	public class AugmentedWeaponSettings : AugmentedSettings
	{
		/// <summary>
		/// Kept as a function rather than a definition, so BaseDefinition is fetched anew on every
		/// read. A null function yields a null base.
		/// </summary>
		private readonly Func<WeaponDefinition> baseDefinition;

		public WeaponDefinition BaseDefinition
		{
			get { return baseDefinition != null ? baseDefinition() : null; }
		}

		/// <summary>
		/// The base source for resolving. It is null whenever the definition function is missing or
		/// returns null.
		/// </summary>
		protected override object BaseSource
		{
			get { return BaseDefinition; }
		}

		/// <summary>
		/// Readonly and filled only in the constructor. They are still null while the base
		/// constructor runs, so nothing it calls may read them.
		/// </summary>
		public readonly StatValue<int> RoundsPerMagazine;
		public readonly StatValue<int> DamagePerRound;
		public readonly StatValue<ShotType> ShotType;
		public readonly StatValue<float> ShotsPerSecond;
		public readonly StatValue<float> MeleeRange;
		public readonly StatValue<string> ProjectilePrefab;
		public readonly StatValue<float> ProjectileSpeed;
		public readonly StatValue<float> SecondsToEquip;
		public readonly StatValue<float> SecondsToReload;
		public readonly StatValue<int> AdditionalHeadshotDamage;
		public readonly StatValue<int> MaxAmmo;
		public readonly StatValue<float> OptimalRange;
		public readonly StatValue<float> AlwaysHitRange;
		public readonly StatValue<float> MaxMeleeAngle;
		public readonly StatValue<float> MaxRange;
		public readonly StatValue<float> AimSpread;
		public readonly StatValue<float> DamageSlowdownDuration;
		public readonly StatValue<float> DamageSlowdownMultiplier;
		public readonly StatValue<ProjectileHitActions> ProjectileActionOnExpire;
		public readonly StatValue<ProjectileHitActions> ProjectileActionOnGeoHit;
		public readonly StatValue<ProjectileHitActions> ProjectileActionOnHostileHit;
		public readonly StatValue<float> ProjectileBounceRestitution;
		public readonly StatValue<float> ProjectileMaxLifetime;
		public readonly StatValue<float> ProjectileMaxRadius;
		public readonly StatValue<float> ProjectileOptimalRadius;
		public readonly StatValue<float> RagdollForceMultiplier;
		public readonly StatValue<int> RaysPerShot;
		public readonly StatValue<float> RecoilDecayPerSecond;
		public readonly StatValue<float> RecoilMagnitudeHeight;
		public readonly StatValue<float> RecoilMagnitudeWidth;
		public readonly StatValue<float> RecoilMagnitudeX;
		public readonly StatValue<float> RecoilMagnitudeY;
		public readonly StatValue<float> RecoilPerShot;
		public readonly StatValue<float> ShotSpread;
		public readonly StatValue<float> ZoomSeconds;
		public readonly StatValue<float> ADSMuzzleFlashScale;
		public readonly StatValue<bool> CanGoADS;
		public readonly StatValue<GrenadeType> GrenadeType;
		public readonly StatValue<bool> IsAutomatic;
		public readonly StatValue<float> MuzzleFlashScale;
		public readonly StatValue<float> ProjectileVisibilityScalar;
		public readonly StatValue<int> ScopeDamageThreshold;
		public readonly StatValue<float> SecondsToAttackEquip;
		public readonly StatValue<float> ZoomFOVMultiplier;
		public readonly StatValue<float> BloomReticleDegrees;
		public readonly StatValue<float> BloomReticleDegreesOffset;
		public readonly StatValue<float> SecondsToQuickEquip;
		public readonly StatValue<float> SpreadDegreesMax;
		public readonly StatValue<float> SpreadDegreesMin;
		public readonly StatValue<float> SpreadIncreasePerShot;
		public readonly StatValue<float> SpreadRate;
		public readonly StatValue<float> SpreadRecoveryDelay;
		public readonly StatValue<float> SpreadRecoveryRate;
		public readonly StatValue<float> SpreadRecoveryRateWalking;
		public readonly StatValue<float> SpreadTargetJumping;
		public readonly StatValue<float> SpreadTargetWalking;

		/// <summary>
		/// Each string must equal its field's name exactly, e.g. "SpreadRate" for SpreadRate. The
		/// stat is looked up by that string, so a typo resolves a different or missing stat instead
		/// of failing to compile. A new stat needs both a field and its line here, and the type
		/// argument must match what the stat converts to.
		/// </summary>
		public AugmentedWeaponSettings(Func<WeaponDefinition> baseDefinition, Action<AugmentCache> collectAugments, Func<GameStateCondition, bool> evaluateCondition) : base(collectAugments, evaluateCondition)
		{
			this.baseDefinition = baseDefinition;
			RoundsPerMagazine = new StatValue<int>(this, "RoundsPerMagazine");
			DamagePerRound = new StatValue<int>(this, "DamagePerRound");
			ShotType = new StatValue<ShotType>(this, "ShotType");
			ShotsPerSecond = new StatValue<float>(this, "ShotsPerSecond");
			MeleeRange = new StatValue<float>(this, "MeleeRange");
			ProjectilePrefab = new StatValue<string>(this, "ProjectilePrefab");
			ProjectileSpeed = new StatValue<float>(this, "ProjectileSpeed");
			SecondsToEquip = new StatValue<float>(this, "SecondsToEquip");
			SecondsToReload = new StatValue<float>(this, "SecondsToReload");
			AdditionalHeadshotDamage = new StatValue<int>(this, "AdditionalHeadshotDamage");
			MaxAmmo = new StatValue<int>(this, "MaxAmmo");
			OptimalRange = new StatValue<float>(this, "OptimalRange");
			AlwaysHitRange = new StatValue<float>(this, "AlwaysHitRange");
			MaxMeleeAngle = new StatValue<float>(this, "MaxMeleeAngle");
			MaxRange = new StatValue<float>(this, "MaxRange");
			AimSpread = new StatValue<float>(this, "AimSpread");
			DamageSlowdownDuration = new StatValue<float>(this, "DamageSlowdownDuration");
			DamageSlowdownMultiplier = new StatValue<float>(this, "DamageSlowdownMultiplier");
			ProjectileActionOnExpire = new StatValue<ProjectileHitActions>(this, "ProjectileActionOnExpire");
			ProjectileActionOnGeoHit = new StatValue<ProjectileHitActions>(this, "ProjectileActionOnGeoHit");
			ProjectileActionOnHostileHit = new StatValue<ProjectileHitActions>(this, "ProjectileActionOnHostileHit");
			ProjectileBounceRestitution = new StatValue<float>(this, "ProjectileBounceRestitution");
			ProjectileMaxLifetime = new StatValue<float>(this, "ProjectileMaxLifetime");
			ProjectileMaxRadius = new StatValue<float>(this, "ProjectileMaxRadius");
			ProjectileOptimalRadius = new StatValue<float>(this, "ProjectileOptimalRadius");
			RagdollForceMultiplier = new StatValue<float>(this, "RagdollForceMultiplier");
			RaysPerShot = new StatValue<int>(this, "RaysPerShot");
			RecoilDecayPerSecond = new StatValue<float>(this, "RecoilDecayPerSecond");
			RecoilMagnitudeHeight = new StatValue<float>(this, "RecoilMagnitudeHeight");
			RecoilMagnitudeWidth = new StatValue<float>(this, "RecoilMagnitudeWidth");
			RecoilMagnitudeX = new StatValue<float>(this, "RecoilMagnitudeX");
			RecoilMagnitudeY = new StatValue<float>(this, "RecoilMagnitudeY");
			RecoilPerShot = new StatValue<float>(this, "RecoilPerShot");
			ShotSpread = new StatValue<float>(this, "ShotSpread");
			ZoomSeconds = new StatValue<float>(this, "ZoomSeconds");
			ADSMuzzleFlashScale = new StatValue<float>(this, "ADSMuzzleFlashScale");
			CanGoADS = new StatValue<bool>(this, "CanGoADS");
			GrenadeType = new StatValue<GrenadeType>(this, "GrenadeType");
			IsAutomatic = new StatValue<bool>(this, "IsAutomatic");
			MuzzleFlashScale = new StatValue<float>(this, "MuzzleFlashScale");
			ProjectileVisibilityScalar = new StatValue<float>(this, "ProjectileVisibilityScalar");
			ScopeDamageThreshold = new StatValue<int>(this, "ScopeDamageThreshold");
			SecondsToAttackEquip = new StatValue<float>(this, "SecondsToAttackEquip");
			ZoomFOVMultiplier = new StatValue<float>(this, "ZoomFOVMultiplier");
			BloomReticleDegrees = new StatValue<float>(this, "BloomReticleDegrees");
			BloomReticleDegreesOffset = new StatValue<float>(this, "BloomReticleDegreesOffset");
			SecondsToQuickEquip = new StatValue<float>(this, "SecondsToQuickEquip");
			SpreadDegreesMax = new StatValue<float>(this, "SpreadDegreesMax");
			SpreadDegreesMin = new StatValue<float>(this, "SpreadDegreesMin");
			SpreadIncreasePerShot = new StatValue<float>(this, "SpreadIncreasePerShot");
			SpreadRate = new StatValue<float>(this, "SpreadRate");
			SpreadRecoveryDelay = new StatValue<float>(this, "SpreadRecoveryDelay");
			SpreadRecoveryRate = new StatValue<float>(this, "SpreadRecoveryRate");
			SpreadRecoveryRateWalking = new StatValue<float>(this, "SpreadRecoveryRateWalking");
			SpreadTargetJumping = new StatValue<float>(this, "SpreadTargetJumping");
			SpreadTargetWalking = new StatValue<float>(this, "SpreadTargetWalking");
		}
	}
}
