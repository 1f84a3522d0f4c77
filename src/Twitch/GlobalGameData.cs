using System;
using System.Collections.Generic;

namespace Twitch
{
	/// <summary>
	/// Process-wide game data. Data stays null until Initialize completes, and a call with null
	/// input keeps the previous Data.
	/// </summary>
	public class GlobalGameData
	{
		private static readonly Random random = new Random();

		public static GlobalGameData Data { get; private set; }
		public static int ErrorCount { get; private set; }

		public Dictionary<string, WeaponDefinition> WeaponsByID { get; private set; }
		public Dictionary<string, AvatarPartDefinition> AvatarPartsByID { get; private set; }
		public Dictionary<string, PwnDefinition> PwnsByID { get; private set; }
		public Dictionary<string, CrateDefinition> CratesByID { get; private set; }
		public Dictionary<string, BoosterDefinition> BoostersByID { get; private set; }
		public Dictionary<string, MapDefinition> MapsByID { get; private set; }
		public Dictionary<int, GameVariationDefinition> GameVariationsByID { get; private set; }
		public Dictionary<GameTypes, RawGameData.GameTypeDefinition> GameTypeDefinitions { get; private set; }
		public Dictionary<GameplayAwardCodes, GameplayAwardDefinition> GameplayAwards { get; private set; }
		public Dictionary<short, BuffDefinition> BuffsByID { get; private set; }
		public Dictionary<short, SkillDefinition> SkillsByID { get; private set; }
		public Dictionary<string, ConsumableDefinition> ConsumablesByID { get; private set; }
		public Dictionary<string, PurchaseItemDefinition> PurchaseItemsByID { get; private set; }
		public Dictionary<string, RawGameData.LootTable> LootTablesByID { get; private set; }
		public Dictionary<GameTypes, Dictionary<GameplayAwardCodes, ScoreValueDefinition>> ScoreValuesByGameType { get; private set; }
		public List<string> LoadingHints { get; private set; }
		public RawGameData.GameSettingsData GameSettings { get; private set; }

		/// <summary>
		/// Builds every table on a new instance and publishes it only at the end, so readers never
		/// see a partly built Data. ErrorCount restarts at zero on each call.
		/// </summary>
		public static void Initialize(RawGameData raw, Action<string> onWarning, Action<string, Exception> onError)
		{
			ErrorCount = 0;
			if (raw == null)
			{
				Fail(onError, "No game data to initialize from", null);
				return;
			}
			GlobalGameData data = new GlobalGameData();
			// A missing list gives an empty table. Null items are skipped, and null or duplicate
			// ids are reported while the first entry is kept.
			data.WeaponsByID = Index(raw.Weapons, w => w.Id, onError);
			data.AvatarPartsByID = Index(raw.AvatarParts, p => p.Id, onError);
			data.PwnsByID = Index(raw.Pwns, p => p.Id, onError);
			data.CratesByID = Index(raw.Crates, c => c.Id, onError);
			data.BoostersByID = Index(raw.Boosters, b => b.Id, onError);
			data.MapsByID = Index(raw.Maps, m => m.Id, onError);
			data.GameVariationsByID = Index(raw.GameVariations, v => v.ID, onError);
			data.GameTypeDefinitions = Index(raw.GameTypeDefinitions, t => t.GameType, onError);
			data.GameplayAwards = Index(raw.GameplayAwards, a => a.AwardCode, onError);
			data.BuffsByID = Index(raw.Buffs, b => b.Id, onError);
			data.SkillsByID = Index(raw.Skills, s => s.Id, onError);
			data.ConsumablesByID = Index(raw.Consumables, c => c.Id, onError);
			data.PurchaseItemsByID = Index(raw.PurchaseItems, p => p.Id, onError);
			data.LootTablesByID = Index(raw.LootTables, l => l.Id, onError);
			// Null sections fall back to empty values, so readers never need null checks on these.
			data.ScoreValuesByGameType = raw.ScoreValues ?? new Dictionary<GameTypes, Dictionary<GameplayAwardCodes, ScoreValueDefinition>>();
			data.LoadingHints = raw.LoadingHints ?? new List<string>();
			data.GameSettings = raw.GameSettings ?? new RawGameData.GameSettingsData();
			// Node Id comes from its dictionary key. Nodes and mods get their owning weapon's Id,
			// so the raw data need not repeat them.
			foreach (WeaponDefinition weapon in data.WeaponsByID.Values)
			{
				foreach (KeyValuePair<short, WeaponNodeDefinition> node in weapon.Nodes)
				{
					node.Value.Id = node.Key;
					node.Value.WeaponId = weapon.Id;
				}
				foreach (WeaponModDefinition mod in weapon.Mods.Values)
				{
					mod.WeaponId = weapon.Id;
				}
			}
			// Only a warning: ErrorCount is unchanged, and nothing happens without a handler.
			if (onWarning != null && data.WeaponsByID.Count == 0)
			{
				onWarning("Game data holds no weapons");
			}
			Data = data;
		}

		/// <summary>
		/// Keys are unique by construction; for a repeated id the earliest item wins.
		/// </summary>
		private static Dictionary<TKey, TValue> Index<TKey, TValue>(List<TValue> items, Func<TValue, TKey> key, Action<string, Exception> onError)
		{
			Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
			if (items == null)
			{
				return result;
			}
			foreach (TValue item in items)
			{
				if (item == null)
				{
					continue;
				}
				TKey id = key(item);
				// The null check only matters for reference-type keys; value-type keys can never
				// be null.
				if (id == null || result.ContainsKey(id))
				{
					Fail(onError, "Duplicate or missing id '" + id + "' in " + typeof(TValue).Name, null);
					continue;
				}
				result.Add(id, item);
			}
			return result;
		}

		private static void Fail(Action<string, Exception> onError, string message, Exception ex)
		{
			// Counted even when no handler is given, so callers can check ErrorCount afterwards.
			ErrorCount++;
			if (onError != null)
			{
				onError(message, ex);
			}
		}

		public WeaponDefinition GetWeaponByID(string id)
		{
			return Find(WeaponsByID, id);
		}

		public MapDefinition GetMapByID(string id)
		{
			return Find(MapsByID, id);
		}

		public PwnDefinition GetPwnByID(string id)
		{
			return Find(PwnsByID, id);
		}

		public SkillDefinition GetSkill(short id)
		{
			return Find(SkillsByID, id);
		}

		public BuffDefinition GetBuff(short id, bool logMissing = true)
		{
			// Pass logMissing false where a missing buff is expected, to avoid the Unity warning.
			BuffDefinition buff = Find(BuffsByID, id);
			if (buff == null && logMissing)
			{
				UnityEngine.Debug.LogWarning("No buff definition for id " + id);
			}
			return buff;
		}

		public string GetLoadingHint()
		{
			if (LoadingHints == null || LoadingHints.Count == 0)
			{
				return string.Empty;
			}
			// System.Random is not thread-safe, so calls on the shared instance are serialised.
			lock (random)
			{
				return LoadingHints[random.Next(LoadingHints.Count)];
			}
		}

		/// <summary>
		/// Never throws: it returns null for a null id, a missing table, or an unknown id.
		/// </summary>
		private static TValue Find<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey id) where TValue : class
		{
			TValue value;
			if (id == null || dictionary == null || !dictionary.TryGetValue(id, out value))
			{
				return null;
			}
			return value;
		}
	}
}
