using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    /// <summary>
    /// Nested data classes start their members non-null. The top-level parts stay null until set,
    /// and ApplyToProfile reads null as "not carried".
    /// </summary>
    public class PlayerProfile
    {
        public Guid AccountId { get; set; }
        public string AccountName { get; set; }
        public ulong SteamId { get; set; }
        public Weapons Weapons { get; set; }
        public Avatar Avatar { get; set; }
        public Currency Currency { get; set; }
        public Settings Settings { get; set; }
        public StatsData Stats { get; set; }
        public PWNData PWNs { get; set; }
        public SkillsData Skills { get; set; }
        public ContactsData Contacts { get; set; }
        public RankData Rank { get; set; }
        public TrackingData Tracking { get; set; }
        public BoostersData Boosters { get; set; }

        /// <summary>
        /// Each stats group starts non-null, so a fresh StatsData can be updated without null
        /// checks.
        /// </summary>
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
            /// <summary>
            /// Keyed by PWN id; the loadout refers to PWNs by the same string ids.
            /// </summary>
            public Dictionary<string, PWN> ByID { get; set; } = new Dictionary<string, PWN>();
            public PWNLoadout Loadout { get; set; } = new PWNLoadout();
        }

        public class SkillsData
        {
            /// <summary>
            /// Skill ids are shorts, the key type of GlobalGameData.SkillsByID.
            /// </summary>
            public List<short> Unlocked { get; set; } = new List<short>();
            public SkillLoadout Loadout { get; set; } = new SkillLoadout();
        }

        public class SkillLoadout
        {
            public List<short> Slots { get; set; } = new List<short>();
        }

        public class ContactsData
        {
            /// <summary>
            /// Ignored contacts are keyed by their account Guid, so an account is ignored at most
            /// once.
            /// </summary>
            public Dictionary<Guid, Contact> IgnoresById { get; set; } = new Dictionary<Guid, Contact>();
        }

        public class Contact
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
            /// <summary>
            /// Flags are kept as strings; TryGetBoolFlag parses them on demand.
            /// </summary>
            public Dictionary<string, string> Flags { get; set; } = new Dictionary<string, string>();

            public bool TryGetBoolFlag(string name, out bool value)
            {
                string text;
                value = false;
                // value stays false when the flag is absent or its text is not "true" or "false"
                // (case-insensitive).
                return Flags.TryGetValue(name, out text) && bool.TryParse(text, out value);
            }
        }

        public class BoostersData
        {
            /// <summary>
            /// The dictionary key allows at most one booster per category.
            /// </summary>
            public Dictionary<BoosterCategories, Booster> ByCategory { get; set; } = new Dictionary<BoosterCategories, Booster>();
        }

        // A profile with every part, holding the loadouts, weapons and avatar parts that the game settings name as defaults.
        public static PlayerProfile CreateDefaultProfile(Guid accountId, string accountName, ulong steamId)
        {
            RawGameData.GameSettingsData defaults = GlobalGameData.Data.GameSettings;
            PlayerProfile profile = new PlayerProfile
            {
                AccountId = accountId, AccountName = accountName, SteamId = steamId,
                Weapons = new Weapons(), Avatar = new Avatar { Loadout = new AvatarLoadout() }, Currency = new Currency(),
                Settings = new Settings { FOV = defaults.Player.MainCameraFOVMin }, Stats = new StatsData(), PWNs = new PWNData(),
                Skills = new SkillsData(), Contacts = new ContactsData(), Rank = new RankData(), Tracking = new TrackingData(), Boosters = new BoostersData(),
            };
            WeaponLoadout weapons = profile.Weapons.Loadout;
            weapons.PrimaryWeaponID = defaults.DefaultProfileWeaponLoadoutPrimaryWeaponID;
            weapons.SecondaryWeaponID = defaults.DefaultProfileWeaponLoadoutSecondaryWeaponID;
            weapons.MeleeWeaponID = defaults.DefaultProfileWeaponLoadoutMeleeWeaponID;
            weapons.GrenadeWeaponID = defaults.DefaultProfileWeaponLoadoutGrenadeWeaponID;
            // Each default id must name a weapon in the game data, because MaxDurability is read
            // from its definition. The weapon starts owned at full durability. An id repeated
            // across slots leaves a single entry.
            foreach (string id in new[] { weapons.PrimaryWeaponID, weapons.SecondaryWeaponID, weapons.MeleeWeaponID, weapons.GrenadeWeaponID })
            {
                profile.Weapons.ByID[id] = new Weapon { Id = id, Owned = true, Durability = GlobalGameData.Data.GetWeaponByID(id).MaxDurability };
            }
            AvatarLoadout avatar = profile.Avatar.Loadout;
            for (int i = 0; i < defaults.DefaultProfileAvatarParts.Count; i++)
            {
                // Index is the position in the settings list. The id is trimmed so that whitespace
                // around it in the settings does not make the Definition lookup miss.
                AvatarPart part = new AvatarPart { Id = defaults.DefaultProfileAvatarParts[i].Trim(), Index = i, Level = 1 };
                profile.Avatar.PartsByIndex[i] = part;
                // Every default part needs a definition here. A later part in the same slot
                // overwrites the earlier index, and slots with no default part keep index 0.
                switch (part.Definition.BodySlot)
                {
                    case BodyPartSlots.Head: avatar.HeadSlotIndex = i; break;
                    case BodyPartSlots.Chest: avatar.ChestSlotIndex = i; break;
                    case BodyPartSlots.Arms: avatar.ArmSlotIndex = i; break;
                    case BodyPartSlots.Hands: avatar.HandSlotIndex = i; break;
                    case BodyPartSlots.Legs: avatar.LegSlotIndex = i; break;
                }
            }
            return profile;
        }

        // Copies every part this (partial) profile carries onto the given profile.
        public void ApplyToProfile(PlayerProfile profile)
        {
            // Read-only properties and null values are skipped. Guid.Empty and a zero SteamId also
            // count as absent, so a partial profile can never clear them. Values are assigned by
            // reference, so both profiles then share the same sub-objects.
            foreach (System.Reflection.PropertyInfo property in typeof(PlayerProfile).GetProperties())
            {
                object value = property.GetValue(this);
                if (property.CanWrite && value != null && !(value is Guid && (Guid)value == Guid.Empty) && !(value is ulong && (ulong)value == 0))
                {
                    property.SetValue(profile, value);
                }
            }
        }
    }
}
