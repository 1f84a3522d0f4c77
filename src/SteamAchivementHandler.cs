/*
 * Tracks the local player's gameplay events and mirrors them into Steam user stats and
 * achievements. Callers send events through HandleAchivementEvents. It bumps per-round and
 * per-life counters, increments the cached stat containers in steamStats, pushes each new value to
 * the Steam client, and then checks the counter-based achievements. On Init the cache is first
 * filled from Steam, several entries are then overwritten with totals from the player's profile,
 * and the result is stored. Nothing reaches Steam's servers until StoreStats runs: on the
 * StoreData event, after each achievement unlock, and at the end of the initial sync.
 */
using System.Collections.Generic;
using System.Linq;
using Twitch.DataContracts.Profile;
using Steamworks;
using UnityEngine;

public class SteamAchivementHandler : SingletonBehaviour<SteamAchivementHandler>
{
    /// <summary>
    /// Decides which value field of a SteamStatContainer is used; STAT_AVGRATE entries are skipped
    /// by loading, incrementing and setting alike.
    /// </summary>
    public enum EStatTypes
    {
        STAT_INT,
        STAT_FLOAT,
        STAT_AVGRATE,
    }
    /// <summary>
    /// SetAchivementByName passes each member name to Steam unchanged, so these names must match
    /// the achievement API names defined for the app. This class's own code sets only
    /// ACHIV_ROUND_SURVIVE, ACHIV_ROUND_KD_2, ACHIV_LIFE_KILL_10, ACHIV_ROUND_KILL_15 and
    /// ACHIV_ROUND_PWN_6.
    /// </summary>
    public enum SteamAchivementNames
    {
        ACHIV_KILL_100,
        ACHIV_KILL_1000,
        ACHIV_KILL_10000,

        ACHIV_DIE_100,
        ACHIV_DIE_1000,
        ACHIV_DIE_10000,

        ACHIV_PLAY_1,
        ACHIV_PLAY_10,
        ACHIV_PLAY_100,
        ACHIV_PLAY_1000,

        ACHIV_PWN_10,
        ACHIV_PWN_100,
        ACHIV_PWN_1000,

        ACHIV_GETPWNED_10,
        ACHIV_GETPWNED_100,
        ACHIV_GETPWNED_1000,

        ACHIV_MULTIPWN_10,
        ACHIV_MULTIPWN_100,

        ACHIV_WEAP_CHAINGUN_100,

        ACHIV_HEADSHOT_1000,
        ACHIV_NUTSHOT_1000,

        ACHIV_CTFCAP_100,

        ACHIV_BOTKILL_100,
        ACHIV_BOTKILL_1000,
        ACHIV_BOTKILL_10000,
        ACHIV_PLAYBOT_10,
        ACHIV_PLAYBOT_100,

        ACHIV_BUY_AVATARPART,
        ACHIV_BUY_WEAPONMOD,
        ACHIV_BUY_MELEE,
        ACHIV_BUY_GRENADE,

        ACHIV_ROUND_SURVIVE,
        ACHIV_LIFE_KILL_10,
        ACHIV_MULTIKILL,
        ACHIV_ROUND_PWN_6,
        ACHIV_ROUND_KILL_15,

        ACHIV_ROUND_KD_2,
    }

    public class SteamAchivementContainer
    {
        public string name;

        public SteamAchivementContainer(string p_Name)
        {
            name = p_Name;
        }
    }

    //// STATS <->
    public enum SteamStatNames
    {
        /// <summary>
        /// These are the keys of steamStats. PopulateStatDictionary casts loop indices to this
        /// enum, so it walks the members in their numeric order, 0 to 14.
        /// </summary>
        STAT_KILLS_CHAINGUN,
        STAT_KILLS,
        STAT_DEATHS,
        STATS_ASSISTS,

        STAT_HEADSHOTS,
        STAT_NUTSHOTS,
        STAT_MULTIKILLS,

        STAT_GAMES_PLAYED,

        STAT_PWNS,
        STAT_GOT_PWNED,
        STAT_MULTIPWNS,
        STAT_FLAG_CAPTURES,

        STAT_BOT_KILLS,
        STAT_BOTGAMES_PLAYED,

        WAVE_DEFENCE_HIGHSCORE,
    }

    /// <summary>
    /// Cached copy of one Steam stat. The constructor used sets statType, and only the matching
    /// value field is read or written after that; weapID ties a stat to a weapon id for
    /// IncrementWeaponKillStat.
    /// </summary>
    public class SteamStatContainer
    {
        public int iValue;
        public float fValue;
        public float fAvgNumerator;
        public float fAvgDenominator;

        public EStatTypes statType;
        public string name;
        public string weapID;

        /// <summary>
        /// Name-only entries become STAT_AVGRATE, which no method here loads or changes.
        /// </summary>
        public SteamStatContainer(string p_Name)
        {
            name = p_Name;
            weapID = null;
            statType = EStatTypes.STAT_AVGRATE;
        }
        public SteamStatContainer(float p_Value, string p_Name)
        {
            fValue = p_Value;
            name = p_Name;
            weapID = null;
            statType = EStatTypes.STAT_FLOAT;
        }
        public SteamStatContainer(int p_Value, string p_Name)
        {
            iValue = p_Value;
            name = p_Name;
            weapID = null;
            statType = EStatTypes.STAT_INT;
        }
        /// <summary>
        /// Weapon-bound int stat; the id is compared exactly against a kill's weapon id.
        /// </summary>
        public SteamStatContainer(int p_Value, string p_Name, string p_WeapID)
        {
            iValue = p_Value;
            name = p_Name;
            weapID = p_WeapID;
            statType = EStatTypes.STAT_INT;
        }
    }
    ////  </-> STATS

    public enum AchivementEvents
    {
        //// DEATH ANNOUNCER CONTACTS
        EnemyKilled, //enemy killed + (This needs to be called in DeathAnnouncer) - SingleKill announcement
        /// <summary>
        /// Adds only to BOT_KILLS and leaves the kill counters used for round achievements
        /// untouched.
        /// </summary>
        BotKilled,
        MultiKillAchieved, //Multikill - Multikill announcement

        //// events handled in Load(SteamDataZipper)
        PlayerDied, //you were killed
        /// <summary>
        /// Counts toward pwnsThisGame and STAT_PWNS, while EnemyPwnFinished adds to GOT_PWNED
        /// instead.
        /// </summary>
        PlayerPwnFinished,
        MultiPwnFinished,

        EnemyPwnFinished,
        //////

        //// LocalClientManager
        ClientBooted, // game started
        RoundFinished, // round finished
        RoundStarted, // round started
        /// <summary>
        /// BotRoundStarted only sets isBotGame and does not reset round counters; BotRoundFinished
        /// only adds to BOTGAMES_PLAYED.
        /// </summary>
        BotRoundStarted,
        BotRoundFinished,

        //// FINAL
        StoreData, //Save stats and achivement data to steam
        MainMenuLoaded, //Check if other players data exists and do some misc stuff by extracting info from it.
    }
    private AppId_t AppID;
    /// <summary>
    /// Every entry uses an int constructor, so all stats are STAT_INT and the float paths never run
    /// for them. Only the chaingun entry carries a weapon id. Every SteamStatNames member has an
    /// entry, so the indexer lookups elsewhere find one.
    /// </summary>
    public Dictionary<SteamStatNames, SteamStatContainer> steamStats = new Dictionary<SteamStatNames, SteamStatContainer>()
    {
        {SteamStatNames.STAT_KILLS_CHAINGUN, new SteamStatContainer(0, "KILLS_CHAINGUN", "weap-sp-x34fanaticcg")},

        {SteamStatNames.STAT_KILLS, new SteamStatContainer(0, "KILLS")},
        {SteamStatNames.STAT_DEATHS, new SteamStatContainer(0, "DEATHS")},
        {SteamStatNames.STATS_ASSISTS, new SteamStatContainer(0, "ASSISTS")},
        {SteamStatNames.STAT_HEADSHOTS, new SteamStatContainer(0, "HEADSHOTS")},
        {SteamStatNames.STAT_NUTSHOTS, new SteamStatContainer(0, "NUTSHOTS")},
        {SteamStatNames.STAT_MULTIKILLS, new SteamStatContainer(0, "MULTIKILLS")},
        {SteamStatNames.STAT_GAMES_PLAYED, new SteamStatContainer(0, "GAMES_PLAYED")},

        {SteamStatNames.STAT_PWNS, new SteamStatContainer(0, "PWNS")},
        {SteamStatNames.STAT_GOT_PWNED, new SteamStatContainer(0, "GOT_PWNED")},
        {SteamStatNames.STAT_MULTIPWNS, new SteamStatContainer(0, "MULTIPWNS")},

        {SteamStatNames.STAT_FLAG_CAPTURES, new SteamStatContainer(0, "FLAG_CAPTURES")},
        {SteamStatNames.STAT_BOT_KILLS, new SteamStatContainer(0, "BOT_KILLS")},
        {SteamStatNames.STAT_BOTGAMES_PLAYED, new SteamStatContainer(0, "BOTGAMES_PLAYED")},

        {SteamStatNames.WAVE_DEFENCE_HIGHSCORE, new SteamStatContainer(0, "WAVE_DEFENCE_HIGHSCORE")},
    };

    int killsThisLife; //we reset kills this life everytime we die, slightly due to how Photon system works 
    int killsThisGame; //kills this round
    int deathsThisGame; //deaths this round
    int pwnsThisGame; //finished pwns this round
    bool didNotDieOnce = true; //bool that gets set to false when you die.
    /// <summary>
    /// Set on BotRoundStarted and cleared on RoundStarted.
    /// </summary>
    bool isBotGame;

    /// <summary>
    /// Runs only when the SteamManager assertion passes. The cache is filled from Steam before the
    /// profile totals are written over it and stored.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        if (SingletonBehaviour<SteamManager>.AssertInstance())
        {
            PopulateStatDictionary();
            SyncSteamWithInternalStats();
        }
    }

    /// <summary>
    /// Used to reset round based local stats
    /// </summary>
    void ResetLocalRoundData()
    {
        // killsThisLife is left alone here, and only PlayerDied clears it, so one life can carry
        // kills across rounds.
        killsThisGame = 0;
        pwnsThisGame = 0;
        deathsThisGame = 0;
        didNotDieOnce = true;
    }

    /// <summary>
    /// Used to reset life based local stats
    /// </summary>
    void ResetLocalLifeData()
    {
        killsThisLife = 0;
    }

    /// <summary>
    /// Single entry point for gameplay events. playerKilledData is read only for EnemyKilled and
    /// may be null, in which case the weapon, headshot and nutshot stats are not touched. Local
    /// counters change even when Steam is not initialized, because only IncrementStat and
    /// SetAchivementByName check for that.
    /// </summary>
    public void HandleAchivementEvents(AchivementEvents eventType, Twitch.DataContracts.GameServer.PlayerKilled playerKilledData = null)
    {
        switch(eventType)
        {
            //// EVENTS
            case AchivementEvents.EnemyKilled:
                killsThisGame++;
                killsThisLife++;
                IncrementStat(SteamStatNames.STAT_KILLS); // Stat enemy killed
                if(playerKilledData != null)
                {
                    IncrementWeaponKillStat(playerKilledData.KillingWeaponId);
                    // Headshot takes precedence over nutshot, so a kill flagged with both adds
                    // only to HEADSHOTS.
                    if(((Twitch.DataContracts.GameServer.EDamageFlags)playerKilledData.DamageFlags & Twitch.DataContracts.GameServer.EDamageFlags.Headshot) > 0)
                    {
                        IncrementStat(SteamStatNames.STAT_HEADSHOTS); //Headshot!
                    }
                    else if (((Twitch.DataContracts.GameServer.EDamageFlags)playerKilledData.DamageFlags & Twitch.DataContracts.GameServer.EDamageFlags.Nutshot) > 0)
                    {
                        IncrementStat(SteamStatNames.STAT_NUTSHOTS);
                    }
                }
                break;
            case AchivementEvents.MultiKillAchieved:
                IncrementStat(SteamStatNames.STAT_MULTIKILLS); // Stat multikill achieved
                break;
            case AchivementEvents.BotKilled:
                IncrementStat(SteamStatNames.STAT_BOT_KILLS);
                break;
            case AchivementEvents.BotRoundStarted:
                isBotGame = true;
                break;
            case AchivementEvents.BotRoundFinished:
                IncrementStat(SteamStatNames.STAT_BOTGAMES_PLAYED);
                break;
            case AchivementEvents.PlayerDied:
                IncrementStat(SteamStatNames.STAT_DEATHS);
                // The death is added to the round count before the life streak is cleared, so the
                // next kill starts killsThisLife at 1.
                deathsThisGame++;
                didNotDieOnce = false;
                ResetLocalLifeData();
                break;
            case AchivementEvents.PlayerPwnFinished:
                pwnsThisGame++;
                IncrementStat(SteamStatNames.STAT_PWNS);
                break;
            case AchivementEvents.MultiPwnFinished:
                IncrementStat(SteamStatNames.STAT_MULTIPWNS);
                break;
            case AchivementEvents.EnemyPwnFinished:
                IncrementStat(SteamStatNames.STAT_GOT_PWNED);
                break;
            case AchivementEvents.RoundStarted:
                isBotGame = false;
                ResetLocalRoundData();
                break;
            case AchivementEvents.RoundFinished:
                IncrementStat(SteamStatNames.STAT_GAMES_PLAYED);
                if(didNotDieOnce)
                {
                    SetAchivementByName(SteamAchivementNames.ACHIV_ROUND_SURVIVE);
                }
                // Both counts must exceed 5, which also rules out a zero divisor. The ratio uses
                // integer division: 13 kills over 6 deaths gives 2 and unlocks the achievement,
                // while 11 over 6 gives 1 and does not.
                if(killsThisGame > 5 && deathsThisGame > 5 && killsThisGame/deathsThisGame >= 2)
                {
                    SetAchivementByName(SteamAchivementNames.ACHIV_ROUND_KD_2);
                }
                // Uploads the profile's kill and pwn totals, not this round's numbers.
                SteamLeaderboardsHandler.Instance.SyncAllLeaderboards();
                break;
            case AchivementEvents.StoreData:
                StoreStats();
                break;
            // ClientBooted and MainMenuLoaded change nothing but still fall through to
            // CheckAchivements below.
            case AchivementEvents.ClientBooted:
                break;
            case AchivementEvents.MainMenuLoaded:
                break;
        }
        CheckAchivements(); //check if any achivements should be unlocked after stat update
    }

    /// <summary>
    /// Each check uses equality, so it fires while its counter sits exactly at the threshold: the
    /// 10th kill of a life matches and the 11th does not. Any event that leaves the counter at that
    /// value, such as a MultiKillAchieved right after the 10th kill, sets the achievement again.
    /// </summary>
    void CheckAchivements()
    {
        if (killsThisLife == 10)
        { 
            SetAchivementByName(SteamAchivementNames.ACHIV_LIFE_KILL_10);
        }
        if(killsThisGame == 15)
        {
            SetAchivementByName(SteamAchivementNames.ACHIV_ROUND_KILL_15);
        }
        if(pwnsThisGame == 6)
        {
            SetAchivementByName(SteamAchivementNames.ACHIV_ROUND_PWN_6);
        }
    }

    /// <summary>
    /// Treats the profile as the source for eight stats, overwriting both the cache and the Steam
    /// client's values, and then stores them. The profile is read through ProfileManager.Profile at
    /// call time. The other seven stats, such as bot kills, multipwns and the chaingun count, keep
    /// whatever Steam returned.
    /// </summary>
    void SyncSteamWithInternalStats()
    {
        SetStat(SteamStatNames.STAT_GAMES_PLAYED, ProfileManager.Profile.Stats.Gameplay.Plays);
        SetStat(SteamStatNames.STAT_PWNS, ProfileManager.Profile.Stats.PWNs.Finished);
        SetStat(SteamStatNames.STAT_KILLS, ProfileManager.Profile.Stats.Gameplay.Kills.Total);
        SetStat(SteamStatNames.STATS_ASSISTS, ProfileManager.Profile.Stats.Gameplay.Kills.Assist);
        SetStat(SteamStatNames.STAT_NUTSHOTS, ProfileManager.Profile.Stats.Gameplay.Kills.Nutshot);
        SetStat(SteamStatNames.STAT_HEADSHOTS, ProfileManager.Profile.Stats.Gameplay.Kills.Headshot);
        SetStat(SteamStatNames.STAT_DEATHS, ProfileManager.Profile.Stats.Gameplay.Deaths.Total);

        SetStat(SteamStatNames.STAT_FLAG_CAPTURES, ProfileManager.Profile.Stats.Gameplay.Objectives.FlagCaptures);
        StoreStats();
    }

    /// <summary>
    /// Copies Steam's current values into the cache and keeps the defaults when Steam is not
    /// initialized or a GetStat call fails. The loop walks enum values from 0 up to Count and looks
    /// each one up by cast; an index with no matching key yields null and is skipped. The name
    /// passed to GetStat comes from the entry at the same position in the dictionary.
    /// </summary>
    public void PopulateStatDictionary()
    {
        SteamStatContainer statContainer = null;
        int iStatValue = 0;
        float fStatValue = 0.0f;
        if (!SingletonBehaviour<SteamManager>.Instance.SteamIsInitialized)
        {
            return;
        }
        for (int statIter = 0; statIter <= steamStats.Count; statIter++)
        {
            statContainer = null;
            steamStats.TryGetValue((SteamStatNames)statIter, out statContainer);
            if (statContainer != null)
            {
                switch (steamStats[((SteamStatNames)statIter)].statType)
                {
                    case EStatTypes.STAT_INT:
                        if (SteamUserStats.GetStat(steamStats.ElementAt(statIter).Value.name, out iStatValue))
                        {
                            // add int value to dictionary
                            steamStats[((SteamStatNames)statIter)].iValue = iStatValue;
                        }
                        break;
                    case EStatTypes.STAT_FLOAT:
                        if (SteamUserStats.GetStat(steamStats.ElementAt(statIter).Value.name, out fStatValue))
                        {
                            // add float value to dictionary
                            steamStats[((SteamStatNames)statIter)].fValue = fStatValue;
                        }
                        break;
                    case EStatTypes.STAT_AVGRATE:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Unlocks the achievement named after the enum member and stores at once, so each unlock also
    /// sends every pending stat change.
    /// </summary>
    public void SetAchivementByName(SteamAchivementNames achivementName)
    {
        if (SingletonBehaviour<SteamManager>.Instance.SteamIsInitialized)
        {
            SteamUserStats.SetAchievement(achivementName.ToString());
            StoreStats();
        }
    }

    /// <summary>
    /// Scans entries in dictionary order, increments the first one whose weapID equals the given
    /// id, and stops there. In the current table only the chaingun entry has a non-null weapID.
    /// </summary>
    public void IncrementWeaponKillStat(string weaponUsed)
    {
        for(int stat = 0; stat < steamStats.Count; stat++)
        {
            if(steamStats.ElementAt(stat).Value.weapID == weaponUsed)
            {
                IncrementStat(steamStats.ElementAt(stat).Key);
                return;
            }
        }
    }

    /// <summary>
    /// Adds one to the cached value and hands it to the Steam client, which holds it until
    /// StoreStats. Does nothing without Steam, and STAT_AVGRATE entries are ignored. The indexer
    /// used by the switch throws if the key is absent, so every enum member needs an entry.
    /// </summary>
    public void IncrementStat(SteamStatNames statName)
    {
        if (SingletonBehaviour<SteamManager>.Instance.SteamIsInitialized)
        {
            // Asks Steam for current stats and reads this stat under the enum member's name before
            // the increment.
            PrintStat(statName);
            
                switch (steamStats[statName].statType)
                {
                    case EStatTypes.STAT_INT:
                        if (steamStats.TryGetValue(statName, out SteamStatContainer stat))
                        {
                            stat.iValue++;
                            steamStats[statName] = stat;
                            SteamUserStats.SetStat(stat.name, stat.iValue);
                        }
                        break;
                    case EStatTypes.STAT_FLOAT:
                        if (steamStats.TryGetValue(statName, out SteamStatContainer statF))
                        {
                            statF.fValue++;
                            steamStats[statName] = statF;
                            SteamUserStats.SetStat(statF.name, statF.fValue);
                        }
                        break;
                    case EStatTypes.STAT_AVGRATE:
                        break;
                }
            
        }
    }

    /// <summary>
    /// Overwrites the value only if the stored type is STAT_INT and silently ignores any other
    /// type. The float overload below follows the same rule for STAT_FLOAT.
    /// </summary>
    void SetStat(SteamStatNames statName, int value)
    {
        if (SingletonBehaviour<SteamManager>.Instance.SteamIsInitialized && steamStats[statName].statType == EStatTypes.STAT_INT)
        {
            steamStats[statName].iValue = value;
            SteamUserStats.SetStat(steamStats[statName].name, steamStats[statName].iValue);
        }
    }
    void SetStat(SteamStatNames statName, float value)
    {
        if (SingletonBehaviour<SteamManager>.Instance.SteamIsInitialized && steamStats[statName].statType == EStatTypes.STAT_FLOAT)
        {
            steamStats[statName].fValue = value;
            SteamUserStats.SetStat(steamStats[statName].name, steamStats[statName].fValue);
        }
    }

    /// <summary>
    /// Returns the cached value, not a fresh read from Steam; it reflects the last load, set or
    /// increment.
    /// </summary>
    public float GetfStat(SteamStatNames statName)
    {
        return steamStats[statName].fValue;
    }

    public int GetiStat(SteamStatNames statName)
    {
        return steamStats[statName].iValue;
    }

    /// <summary>
    /// Sends every stat and achievement change held by the Steam client to the server.
    /// </summary>
    public void StoreStats()
    {
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// The true argument clears achievements as well as stats.
    /// </summary>
    void ResetStats()
    {
        // Reset all stats
        SteamUserStats.ResetAllStats(true);
    }

    /// <summary>
    /// Asks Steam for the current user's stats and, when the request is accepted, reads the stat
    /// named after the enum member for the local Steam ID; nothing is returned.
    /// </summary>
    public void PrintStat(SteamStatNames statName)
    {
        SteamUserStats.RequestCurrentStats();
        if (SteamUserStats.RequestCurrentStats())
        {
            int killNumber;
            CSteamID id = SteamUser.GetSteamID();

            SteamUserStats.GetUserStat(id, statName.ToString(), out killNumber);
        }
    }
}
