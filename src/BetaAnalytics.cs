/*
 * Turns named game events into Unity Analytics custom events. PrepairAnalyticsData picks a branch
 * by event-type string, pulls details from its arguments or from the profile and game session, and
 * buckets numbers into range labels before SendData. Kill and pwn events go out only until the
 * first player_ends_round sets firstMatchPlayed. The start-up events are limited to the first
 * login or the first call.
 */
using System.Collections.Generic;
using Twitch.DataContracts;
using UnityEngine;
using UnityEngine.Analytics;
using Twitch.DataContracts.Profile;

public class BetaAnalytics : SingletonBehaviour<BetaAnalytics> 
{
    private int matchStartCoins;
    private int matchStartGXP;
    private bool firstMatchPlayed;
    private bool startedGame = false;

    private string pwnName = string.Empty;

    public void PrepairAnalyticsData(string eventType, string jsonData, object otherData = null)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>();

        if (eventType == "player_killed")
        {
            if (!firstMatchPlayed)
            {
                eventData.Add("WeaponKill", jsonData);

                if(null != otherData)
                {
                    // For this event otherData must be a string when given, or the cast throws.
                    eventData.Add("Weapon Category", (string) otherData);
                }

                SendData("Weapon Kills", eventData);
            }
        }
        else if (eventType == "load_match_bot")
        {
            eventData.Add("Bot Map", jsonData);
            SendData("Bot Match Played", eventData);
        }
        else if (eventType == "load_match")
        {
            // jsonData is expected as "mode:map"; "Deathmatch : Harbor" yields GameMode
            // "Deathmatch" and Map "Harbor". With no colon, dataSplitted[1] is out of range and
            // throws.
            string[] dataSplitted = jsonData.Split(':');
            eventData.Add("GameMode", dataSplitted[0].Trim());
            eventData.Add("Map", dataSplitted[1].Trim());
            eventData.Add("MapAndMode", jsonData);
            SendData("Map And GameMode", eventData);
        }
        else if (eventType == "player_pwns")
        {
            if (!firstMatchPlayed)
            {
                eventData.Add("PwnStarted", jsonData);
                SendData("Pwn Started", eventData);
            }
        }
        else if (eventType == "player_pwn_finished")
        {
            if (!firstMatchPlayed)
            {
                eventData.Add("PwnFinished", jsonData);
                SendData("Pwn Finished", eventData);
            }
        }
        else if (eventType == "player_starts_round")
        {
            // Stores the currency at round start so player_ends_round can take the difference.
            matchStartCoins = ProfileManager.Profile.Currency.Coins;
            matchStartGXP = ProfileManager.Profile.Currency.GXP;

            eventData.Add("MatchStarted", ProfileManager.Profile.Stats.Gameplay.Plays);
            SendData("Player Match Started", eventData);
        }
        else if (eventType == "player_ends_round")
        {
            matchStartCoins = ProfileManager.Profile.Currency.Coins - matchStartCoins;
            // The earned values sent come from this LootPackage, so otherData must be that type or
            // the cast throws.
            LootPackage lootAwarded = (LootPackage) otherData;
            eventData.Add("EarnedCoins", GetCoinGroup(lootAwarded.Coins));
            // The local player's KDR string is parsed with float.Parse, so it must be a number in
            // the current culture's format.
            eventData.Add("Kill/DeathRatio", GetKDGroup(float.Parse(GameSession.Instance.ScoreboardData.PlayerScores[GameSession.Instance.LocalPlayer.ServerId].GetPropertyString(ScoreboardProperty.KDR))));

            matchStartGXP = ProfileManager.Profile.Currency.GXP - matchStartGXP;
            eventData.Add("EarnedXp", GetGXPGroup(lootAwarded.GXP));

            SendData("Player Match Ended", eventData);

            // From here on, kill and pwn events are no longer sent.
            firstMatchPlayed = true;
        }
        else if (eventType == "player_loadout")
        {
            eventData.Add("PrimaryWeapon", ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
            eventData.Add("SecondaryWeapon", ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID);
            eventData.Add("MeleeWeapon", ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID);
            eventData.Add("Grenade", ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID);

            SendData("Player Loadout", eventData);
        }
    }

    public void PrepairOneTimeEvent(string eventType)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        if (eventType == "player_starts_game_first_time")
        {
            // Only the first login, as counted by the profile, sends this event.
            if (ProfileManager.Profile.Stats.Connection.TotalLogins == 1)
            {
                dict.Add("Player Started Game First Time", string.Empty);
                SendData("Player First Time Started", dict);
            }
        }
    }

    public void PrepairMainMenuEvent (string eventType)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // startedGame limits this to one send per instance.
        if (startedGame == false && eventType == "player_kill/death_count")
        {
            // Zero deaths gives infinity from the float division, or NaN when kills are also zero,
            // instead of throwing.
            float kd = (float) ProfileManager.Profile.Stats.Gameplay.Kills.Total / (float) ProfileManager.Profile.Stats.Gameplay.Deaths.Total;
            dict.Add("Kill/DeathRatio On Game Start", GetKDGroup(kd));
            SendData("Player Kill/DeathRatio On Startup", dict);
            startedGame = true;
        }
    }

    /// <summary>
    /// Upper bounds are inclusive: 3000 gives "0 - 3000" and 3001 gives "3000 - 7000"; negative
    /// values fall in the first group.
    /// </summary>
    private string GetCoinGroup(int coinsEarned)
    {
        if (coinsEarned <= 3000) { return "0 - 3000"; }
        if (coinsEarned <= 7000) { return "3000 - 7000"; }
        if (coinsEarned <= 13000) { return "7000 - 13000"; }
        if (coinsEarned <= 22000) { return "13000 - 22000"; }
        if (coinsEarned > 22000) { return "> 22000"; }
        return "Error in Method GetCoinGroup";
    }

    private string GetGXPGroup(int gxpEarned)
    {
        if (gxpEarned <= 300) { return "0 - 300"; }
        if (gxpEarned <= 1000) { return "300 - 1000"; }
        if (gxpEarned <= 2000) { return "1000 - 2000"; }
        if (gxpEarned <= 4000) { return "2000 - 4000"; }
        if (gxpEarned > 4000) { return "> 4000"; }
        return "Error in Method GetGXPGroup";
    }

    /// <summary>
    /// Outside a match the counts default to 5, so the ratio is always bucketed; inside one, fewer
    /// than 5 kills and fewer than 5 deaths give the insufficient label. Example: 6 kills and 2
    /// deaths with kd 3.0 give "&gt; 2.0". A NaN kd fails every comparison and reaches the last
    /// return.
    /// </summary>
    private string GetKDGroup(float kd)
    {
        int kills = 5;
        int deaths = 5;

        if (GameSession.Instance != null)
        {
            kills = int.Parse(GameSession.Instance.ScoreboardData.PlayerScores[GameSession.Instance.LocalPlayer.ServerId].GetPropertyString(ScoreboardProperty.Kills));
            deaths = int.Parse(GameSession.Instance.ScoreboardData.PlayerScores[GameSession.Instance.LocalPlayer.ServerId].GetPropertyString(ScoreboardProperty.Deaths));
        }

        if (kills < 5 && deaths < 5) { return "Insufficent Number of Kills"; }
        if (kd <= 0.4f) { return "0.0 - 0.4"; }
        if (kd <= 0.8f) { return "0.4 - 0.8"; }
        if (kd <= 1.2f) { return "0.8 - 1.2"; } 
        if (kd <= 1.6f) { return "1.2 - 1.6"; }
        if (kd <= 2.0f) { return "1.6 - 2.0"; }
        if (kd > 2.0f) { return "> 2.0"; }
        return "Error in Method GetKDGroup";
    }

    private void SendData(string eventName, Dictionary<string, object> eventData)
    {
        Analytics.CustomEvent(eventName, eventData);
        // The first sent event marks this object to survive scene loads; later calls repeat the
        // same marking.
        DontDestroyOnLoad(this.gameObject);
    }
}
