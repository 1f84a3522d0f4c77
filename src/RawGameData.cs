using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;

/// <summary>
/// Holds all definition data. Every collection and GameSettings start non-null and empty, so an
/// instance nobody has filled can be iterated safely.
/// </summary>
[Serializable]
public class RawGameData
{
	public List<WeaponDefinition> Weapons = new List<WeaponDefinition>();
	public List<AvatarPartDefinition> AvatarParts = new List<AvatarPartDefinition>();
	public List<PwnDefinition> Pwns = new List<PwnDefinition>();
	public List<CrateDefinition> Crates = new List<CrateDefinition>();
	public List<BoosterDefinition> Boosters = new List<BoosterDefinition>();
	public List<MapDefinition> Maps = new List<MapDefinition>();
	public List<GameVariationDefinition> GameVariations = new List<GameVariationDefinition>();
	public List<GameTypeDefinition> GameTypeDefinitions = new List<GameTypeDefinition>();
	public List<GameplayAwardDefinition> GameplayAwards = new List<GameplayAwardDefinition>();
	public List<BuffDefinition> Buffs = new List<BuffDefinition>();
	public List<SkillDefinition> Skills = new List<SkillDefinition>();
	public List<ConsumableDefinition> Consumables = new List<ConsumableDefinition>();
	public List<PurchaseItemDefinition> PurchaseItems = new List<PurchaseItemDefinition>();
	public List<LootTable> LootTables = new List<LootTable>();
	/// <summary>
	/// Keyed by game type first, then by award code. Only the outer dictionary is created here, so
	/// each game type needs its own inner dictionary added before award values can be stored.
	/// </summary>
	public Dictionary<GameTypes, Dictionary<GameplayAwardCodes, ScoreValueDefinition>> ScoreValues = new Dictionary<GameTypes, Dictionary<GameplayAwardCodes, ScoreValueDefinition>>();
	public List<string> LoadingHints = new List<string>();
	public GameSettingsData GameSettings = new GameSettingsData();

	[Serializable]
	public class GameTypeDefinition
	{
		public GameTypes GameType { get; set; }
		public string GameTypeName { get; set; }
		public int DefaultVariation { get; set; }
	}

	[Serializable]
	public class LootTable
	{
		public string Id { get; set; }
		public List<string> Items { get; set; }

		/// <summary>
		/// A new loot table starts with an empty Items list rather than null.
		/// </summary>
		public LootTable()
		{
			Items = new List<string>();
		}

		/// <summary>
		/// Resolves Items against GlobalGameData.Data.AvatarPartsByID. Ids with no avatar part are
		/// skipped, and repeated ids collapse into one entry. For example, Items [a, a, x] where
		/// only a is an avatar part gives [partA]. The list is built at call time, so later changes
		/// to Items are not reflected in it.
		/// </summary>
		public IEnumerable<AvatarPartDefinition> GetAllPossibleAvatarParts()
		{
			AvatarPartDefinition part = null;
			return Items.Where(id => GlobalGameData.Data.AvatarPartsByID.TryGetValue(id, out part)).Select(id => GlobalGameData.Data.AvatarPartsByID[id]).Distinct().ToList();
		}
	}

	/// <summary>
	/// Every value except EnemyProjectileVisibilityScalar starts at 0, or false for the bool, until
	/// it is set.
	/// </summary>
	[Serializable]
	public class PlayerSettings
	{
		public float RunSpeed { get; set; }
		public float StrafeSpeed { get; set; }
		public float MoveSpeedMultiplier { get; set; }
		public float SprintSpeedMultiplier { get; set; }
		public float CrouchSpeedMultiplier { get; set; }
		public float AirControlFactor { get; set; }
		public float Gravity { get; set; }
		public float JumpStrength { get; set; }
		public float MaxFallSpeed { get; set; }
		public float StaminaMax { get; set; }
		public float StaminaRegenRate { get; set; }
		public float StaminaRequiredToSprint { get; set; }
		public float StaminaUsageRate { get; set; }
		public float CameraFOVMultiplier { get; set; }
		public float SprintFOVMultiplier { get; set; }
		public float SprintFOVChangeSeconds { get; set; }
		public bool VisibleOnMinimapToEnemies { get; set; }
		public float SecondsVisibleOnMinimapWhenFiring { get; set; }
		public float PWNRange { get; set; }
		public float MainCameraFOVMin { get; set; }
		public float MainCameraFOVMax { get; set; }
		public float GunCameraFOV { get; set; }
		public float CapsuleRadius { get; set; }
		public float CapsuleHeight { get; set; }
		public float CapsuleCrouchHeight { get; set; }
		public float CapsuleYOffset { get; set; }
		public float HeadSphereRadius { get; set; }
		public float HeadSphereCrouchRadius { get; set; }
		public float HeadSphereYOffset { get; set; }
		public float NutSphereRadius { get; set; }
		public float NutSphereCrouchRadius { get; set; }
		public float HealthRegenRate { get; set; }
		public float HealthRegenDelay { get; set; }
		// A multiplier: 1 leaves enemy projectiles as visible as their weapon makes them.
		public float EnemyProjectileVisibilityScalar { get; set; } = 1f;
	}

	[Serializable]
	public class CraftingSettings
	{
		public bool UseTwoLuckyCharms { get; set; }
		public int CoinCostPerTier { get; set; }
		public int LuckyCharmCreditCostPerTier { get; set; }
	}

	[Serializable]
	public class GameSettingsData
	{
		public PlayerSettings Player { get; set; }
		public CraftingSettings Crafting { get; set; }
		public bool AllowBuyGold { get; set; }
		public bool ShowShop { get; set; }
		public bool ShowWeaponChangeWhileDead { get; set; }
		public bool ShowGrenadeExplosionSpheres { get; set; }
		public bool ForceReloadOnQualityChange { get; set; }
		public bool WebPlayerRequiresRestartInsteadOfRefresh { get; set; }
		public string WebplayerVersionDisplay { get; set; }
		public float DefaultMouseSensitivity { get; set; }
		public float AssistWindowInSeconds { get; set; }
		public float KillComboWindowInSeconds { get; set; }
		public float DOMCapturePercentToOwn { get; set; }
		public int SecondsPerRound { get; set; }
		public int SecondsBetweenRounds { get; set; }
		public int TerminatorArmor { get; set; }
		public int OXPToGXPConversionCreditCost { get; set; }
		public int ClientLogsPerDay { get; set; }
		public List<string> ClientLogsIgnoreList { get; set; }
		public string SaleDialogImage { get; set; }
		public string TutorialLoadingImage { get; set; }
		public List<string> LoadingOverlayImages { get; set; }
		public List<string> DomeAdImages { get; set; }
		public string BoosterCategoryHUDImage_XP { get; set; }
		public string BoosterCategoryHUDImage_Coins { get; set; }
		public string BoosterCategoryHUDImage_PWNDropRate { get; set; }
		public string CraftingTutorialPartAId { get; set; }
		public string CraftingTutorialPartBId { get; set; }
		public List<string> DefaultProfileAvatarParts { get; set; }
		public string DefaultProfileAvatarLoadoutArmSlotID { get; set; }
		public string DefaultProfileAvatarLoadoutHandSlotID { get; set; }
		public string DefaultProfileWeaponLoadoutPrimaryWeaponID { get; set; }
		public string DefaultProfileWeaponLoadoutSecondaryWeaponID { get; set; }
		public string DefaultProfileWeaponLoadoutMeleeWeaponID { get; set; }
		public string DefaultProfileWeaponLoadoutGrenadeWeaponID { get; set; }

		/// <summary>
		/// Player, Crafting and the lists start non-null. The string settings stay null until they
		/// are assigned.
		/// </summary>
		public GameSettingsData()
		{
			Player = new PlayerSettings();
			Crafting = new CraftingSettings();
			ClientLogsIgnoreList = new List<string>();
			LoadingOverlayImages = new List<string>();
			DomeAdImages = new List<string>();
			DefaultProfileAvatarParts = new List<string>();
		}
	}
}
