/*
 * Fills a fixed list of player rows, keyed by player id, as players join and leave the lobby, and
 * puts a "looking for players" label on the first empty row. Filled rows are kept at the front of
 * PlayerRows: NextEmptyRow takes the row at index IdToRow.Count, and RemovePlayer moves a freed
 * row to the end. Each change ends in SetLookingForPlayers, which reads Capacity and IdToRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class LobbyWaitingForPlayers : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        LookingForPlayers.text = string.Empty;
    }

    public void Clear()
    {
        foreach (var row in PlayerRows)
        {
            row.Clear();
        }
        SetLookingForPlayers();
        IdToRow = new Dictionary<int, LobbyPlayerRow>();
    }

    public void UpdateCapacity(int capacity)
    {
        Capacity = capacity;

        SetLookingForPlayers();
    }

    public void AddPlayer(PeerJoinedLobby join)
    {
        // A player already listed is ignored, so a repeated join event adds no second row.
        if (IdToRow.ContainsKey(join.PlayerId))
        {
            return;
        }
        var row = NextEmptyRow();
        Debug.Assert(row, "No empty rows to add players");
        // An unparsable SteamId is logged, and the row gets 0.
        ulong steamId = 0;
        if (!ulong.TryParse(join.SteamId, out steamId))
        {
            Debug.LogWarningFormat("Unable to parse '{0}' as ulong for SteamId", join.SteamId);
        }
		
        row.UpdateData(join.PlayerId, join.AccountId, join.AccountName, steamId);
        IdToRow[join.PlayerId] = row;

        SetLookingForPlayers();
    }

    public void UpdatePlayerName(Guid accountId, string newAccountName)
    {
        // With no match, FirstOrDefault yields a default pair whose Value is null, so the check
        // below skips the update.
        KeyValuePair<int, LobbyPlayerRow>? first = IdToRow.FirstOrDefault(i => i.Value.AccountId == accountId);
        if(first.HasValue && first.Value.Value != null)
        {
            first.Value.Value.UpdateData(first.Value.Value.ID, accountId, newAccountName, first.Value.Value.SteamId);
        }
    }

    public void RemovePlayer(PeerLeftLobby leave)
    {
        LobbyPlayerRow row = null;
        if (IdToRow.TryGetValue(leave.PlayerId, out row))
        {
            row.Clear();
            IdToRow.Remove(leave.PlayerId);
            // move to end of row list
            PlayerRows.Remove(row);
            PlayerRows.Add(row);
            // reposition them
            row.transform.parent = null;
            Table.Reposition();
            row.transform.parent = Table.transform;
            Table.repositionNow = true;

            SetLookingForPlayers();
        }
    }

    public void Refresh()
    {
        foreach (var row in PlayerRows)
        {
            row.Refresh();
        }
        SetLookingForPlayers();
    }

    private LobbyPlayerRow NextEmptyRow()
    {
        // Example: 3 listed players and 8 rows return PlayerRows[3]; with every row in use, null.
        if (IdToRow.Count < PlayerRows.Count)
        {
            return PlayerRows.ElementAt(IdToRow.Count);
        }
        return null;
    }

    private void SetLookingForPlayers()
    {
        var count = IdToRow.Count;
        // Example: Capacity 8 and 3 players show the count 5 on the row at index 3; a full lobby
        // clears the text.
        if (count < Capacity)
        {
            var row = NextEmptyRow();
            if (row)
            {
                var y = row.transform.localPosition.y;
                LookingForPlayers.text = string.Format(LocDataManager.GetString(Twitch.LocStrings.Lobby_LookingForPlayers), Capacity - count);
                Vector3 position = LookingForPlayers.transform.localPosition;
                position.y = y;
                LookingForPlayers.transform.localPosition = position;
            }
        }
        else
        {
            LookingForPlayers.text = string.Empty;
        }
    }
}
