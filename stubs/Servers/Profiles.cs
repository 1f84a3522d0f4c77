// Stand-in servers: the player profile as the home server keeps it (read from profiles.json) and its wire form.
// The classes mirror, member for member and in the same order, what the game reads (PlayerProfile and its parts):
// a contract travels as object[] of its members in declaration order (the game's DataContracts wire mapping).
// Enum-typed members of the game are ints here (they travel as numbers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class ProfileData
{
	public Guid AccountId { get; set; }
	public string AccountName { get; set; }
	public ulong SteamId { get; set; }
	public WeaponsData Weapons { get; set; } = new WeaponsData();
	public AvatarData Avatar { get; set; } = new AvatarData();
	public CurrencyData Currency { get; set; } = new CurrencyData();
	public SettingsData Settings { get; set; } = new SettingsData();
	public StatsData Stats { get; set; } = new StatsData();
	public PWNData PWNs { get; set; } = new PWNData();
	public SkillsData Skills { get; set; } = new SkillsData();
	public ContactsData Contacts { get; set; } = new ContactsData();
	public RankData Rank { get; set; } = new RankData();
	public TrackingData Tracking { get; set; } = new TrackingData();
	public BoostersData Boosters { get; set; } = new BoostersData();

	public class WeaponsData
	{
		public Dictionary<string, WeaponData> ByID { get; set; } = new Dictionary<string, WeaponData>();
		public WeaponLoadoutData Loadout { get; set; } = new WeaponLoadoutData();
	}

	public class WeaponData
	{
		public string Id { get; set; }
		public int XP { get; set; }
		public float Durability { get; set; }
		public bool Owned { get; set; }
		public Dictionary<short, WeaponNodeData> Nodes { get; set; } = new Dictionary<short, WeaponNodeData>();
		public Dictionary<int, string> AttachedMods { get; set; } = new Dictionary<int, string>();
		public List<string> PurchasedMods { get; set; } = new List<string>();
	}

	public class WeaponNodeData
	{
		public short Id { get; set; }
		public bool Unlocked { get; set; }
	}

	public class WeaponLoadoutData
	{
		public string PrimaryWeaponID { get; set; }
		public string SecondaryWeaponID { get; set; }
		public string MeleeWeaponID { get; set; }
		public string GrenadeWeaponID { get; set; }
	}

	public class AvatarData
	{
		public Dictionary<int, AvatarPartData> PartsByIndex { get; set; } = new Dictionary<int, AvatarPartData>();
		public AvatarLoadoutData Loadout { get; set; } = new AvatarLoadoutData();
		public int MaxParts { get; set; }
	}

	public class AvatarPartData
	{
		public string Id { get; set; }
		public int Index { get; set; }
		public int Level { get; set; }
		public int DefenseValue { get; set; }
	}

	public class AvatarLoadoutData
	{
		public int HeadSlotIndex { get; set; }
		public int ChestSlotIndex { get; set; }
		public int ArmSlotIndex { get; set; }
		public int HandSlotIndex { get; set; }
		public int LegSlotIndex { get; set; }
	}

	public class CurrencyData
	{
		public int Coins { get; set; }
		public int Credits { get; set; }
		public int GXP { get; set; }
		public int OXP { get; set; }
	}

	public class SettingsData
	{
		public float FOV { get; set; }
		public bool InvertMouse { get; set; }
		public bool ZoomToggle { get; set; }
		public bool CrouchToggle { get; set; }
		public bool FlavorVoiceoversEnabled { get; set; }
		public List<KeyBindData> KeyBindingSettings { get; set; } = new List<KeyBindData>();
	}

	public class KeyBindData
	{
		public int Id { get; set; }
		public int Slot { get; set; }
		public int KeyCode { get; set; }
	}

	public class StatsData
	{
		public GameplayStats Gameplay { get; set; } = new GameplayStats();
		public ConnectionStats Connection { get; set; } = new ConnectionStats();
		public PWNStats PWNs { get; set; } = new PWNStats();
		public RankingStats Ranking { get; set; } = new RankingStats();
	}

	public class GameplayStats
	{
		public int Plays { get; set; }
		public KillStats Kills { get; set; } = new KillStats();
		public DeathStats Deaths { get; set; } = new DeathStats();
		public CombatStats Combat { get; set; } = new CombatStats();
		public ObjectiveStats Objectives { get; set; } = new ObjectiveStats();
		public TimeStats Time { get; set; } = new TimeStats();
	}

	public class KillStats
	{
		public int Total { get; set; }
		public int Assist { get; set; }
		public int Explosive { get; set; }
		public int First { get; set; }
		public int GrenadeMultiKill { get; set; }
		public int Headshot { get; set; }
		public int LongShot { get; set; }
		public int Melee { get; set; }
		public int Nutshot { get; set; }
		public int OneShot { get; set; }
		public int Revenge { get; set; }
	}

	public class DeathStats
	{
		public int Total { get; set; }
	}

	public class CombatStats
	{
		public long DmgInflicted { get; set; }
		public long DmgTaken { get; set; }
		public long ShotsFired { get; set; }
	}

	public class ObjectiveStats
	{
		public int FlagCaptures { get; set; }
	}

	public class TimeStats
	{
		public float Alive { get; set; }
		public float Dead { get; set; }
		public float InGame { get; set; }
	}

	public class ConnectionStats
	{
		public int TotalLogins { get; set; }
	}

	public class PWNStats
	{
		public int Started { get; set; }
		public int Finished { get; set; }
	}

	public class RankingStats
	{
		public int HighestRankAchieved { get; set; }
	}

	public class PWNData
	{
		public Dictionary<string, PWNItem> ByID { get; set; } = new Dictionary<string, PWNItem>();
		public PWNLoadoutData Loadout { get; set; } = new PWNLoadoutData();
	}

	public class PWNItem
	{
		public string Id { get; set; }
	}

	public class PWNLoadoutData
	{
		public List<string> Slots { get; set; } = new List<string>();
		public int ActivePWNIndex { get; set; }
	}

	public class SkillsData
	{
		public List<short> Unlocked { get; set; } = new List<short>();
		public SkillLoadoutData Loadout { get; set; } = new SkillLoadoutData();
	}

	public class SkillLoadoutData
	{
		public List<short> Slots { get; set; } = new List<short>();
	}

	public class ContactsData
	{
		public Dictionary<Guid, ContactData> IgnoresById { get; set; } = new Dictionary<Guid, ContactData>();
	}

	public class ContactData
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Note { get; set; }
	}

	public class RankData
	{
		public int CurrentRank { get; set; }
	}

	public class TrackingData
	{
		public Dictionary<string, string> Flags { get; set; } = new Dictionary<string, string>();
	}

	public class BoostersData
	{
		public Dictionary<int, BoosterData> ByCategory { get; set; } = new Dictionary<int, BoosterData>();
	}

	public class BoosterData
	{
		public int Category { get; set; }
		public float BonusMultiplier { get; set; }
		public int MinutesLeft { get; set; }
	}
}

// The wire form: Photon's own values as they are (Guid through the registered custom type), unsigned numbers widened
// (ulong -> long), dictionaries as object[] { k0, v0, k1, v1 ... }, lists as object[], objects as object[] of their
// public read-write properties and fields, base class first, in declaration order.
public static class Wire
{
	// A LootPackage of currencies only (compact: Coins, Credits, GXP, OXP, AvatarParts, WeaponXPs, Boosters, PWNs, Weapons).
	public static object[] Loot(int coins, int credits, int gxp, int oxp)
	{
		return new object[] { coins, credits, gxp, oxp, new object[0], new object[0], new object[0], new object[0], new object[0] };
	}

	public static object Encode(object value)
	{
		if (value == null || value is bool || value is byte || value is short || value is int || value is long || value is float
			|| value is double || value is string || value is byte[] || value is Guid || value is object[]) return value;
		if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
		if (value is sbyte) return (short)(sbyte)value;
		if (value is ushort) return (int)(ushort)value;
		if (value is uint) return (long)(uint)value;
		if (value is ulong) return (long)(ulong)value;
		if (value is IDictionary)
		{
			List<object> pairs = new List<object>();
			foreach (DictionaryEntry e in (IDictionary)value) { pairs.Add(Encode(e.Key)); pairs.Add(Encode(e.Value)); }
			return pairs.ToArray();
		}
		if (value is IEnumerable) return ((IEnumerable)value).Cast<object>().Select(Encode).ToArray();
		return Members(value.GetType()).Select(m => Encode(m is PropertyInfo ? ((PropertyInfo)m).GetValue(value) : ((FieldInfo)m).GetValue(value))).ToArray();
	}

	static IEnumerable<MemberInfo> Members(Type type)
	{
		List<Type> chain = new List<Type>();
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		return chain.SelectMany(t => t.GetProperties(flags).Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0).Cast<MemberInfo>()
			.Concat(t.GetFields(flags).Where(f => !f.IsInitOnly && !f.IsLiteral)).OrderBy(m => m.MetadataToken));
	}
}
