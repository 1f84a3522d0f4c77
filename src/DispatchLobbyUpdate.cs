/*
 * Defines a signal carrying a LobbyData snapshot, and LobbyData itself: capacity, vote options and
 * end times, the chosen variation and map, and per-team player lists. The constructor creates the
 * three team lists up front so AddPlayerToTeam can find them, and adding first removes any player
 * with the same Id, so a player added only through AddPlayerToTeam appears in just one list.
 */
using System;
using System.Collections.Generic;
using Twitch;
using strange.extensions.signal.impl;
public class DispatchLobbyUpdate : Signal<LobbyData> { }

public class LobbyData
{
    public int Capacity = 16;
    public Dictionary<TwitchTeams, List<LobbyPlayerData>> Players = new Dictionary<TwitchTeams, List<LobbyPlayerData>>();
    public List<int> GameVariationOptions;
    public int? ChosenGameVariation;
    public float? GameVoteEndTime;
    public List<string> MapOptions;
    public string ChosenMap;
    public float? MapVoteEndTime;
    public float? TimeTillGameStart;
    public bool IsConnected;

    public LobbyData()
    {
        Players.Add(TwitchTeams.Team36, new List<LobbyPlayerData>());
        Players.Add(TwitchTeams.TeamLeg, new List<LobbyPlayerData>());
        Players.Add(TwitchTeams.Unassigned, new List<LobbyPlayerData>());
    }

    public void AddPlayerToTeam(TwitchTeams team, LobbyPlayerData player)
    {
        // Removing first makes this a move, so a player already on another team leaves it before
        // joining this one.
        RemovePlayerFromTeam(player.Id);

        List<LobbyPlayerData> players = null;
        // If team has no list, the player ends up removed from every team and added to none.
        if (Players.TryGetValue(team, out players))
        {
            players.Add(player);
        }
    }

    /// <summary>
    /// Returns the removed player, or null when no list holds that Id; only the first match is
    /// removed.
    /// </summary>
    public LobbyPlayerData? RemovePlayerFromTeam(int id)
    {
        foreach (KeyValuePair<TwitchTeams, List<LobbyPlayerData>> kvp in Players)
        {
            if (kvp.Value != null)
            {
                foreach (LobbyPlayerData player in kvp.Value)
                {
                    if (player.Id == id)
                    {
                        // Removing inside foreach works only because the method returns at once,
                        // before the enumerator advances again.
                        kvp.Value.Remove(player);
                        return player;
                    }
                }
            }
        }
        return null;
    }

    public struct LobbyPlayerData
    {
        public int Id;
        public Guid AccountId;
        public string AccountName;
        public int? GameVariationVote;
        public String MapVote;
    }
}
