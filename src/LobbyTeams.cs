/*
 * Keeps three fixed pools of player rows, blue, red and FFA, and maps each account id to the row
 * showing it in IdToRow. UpdateData clears every pool and refills it from a lobby snapshot, while
 * the public AssignToTeam and RemovePlayer overloads apply single joins, moves and leaves. Players
 * take the first Empty row of their pool, and after a removal SortTeamList shifts later rows up so
 * each pool stays filled from the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;

public partial class LobbyTeams : MonoBehaviour {
    public void UpdatePlayerName( Guid accountId, string newAccountName )
    {
        // Rewrites the row in place through UpdateData, keeping its slot, ids and Steam id, so the
        // highlight is recomputed from the Steam id.
        if ( IdToRow.ContainsKey( accountId ) )
        {
            LobbyPlayerRow row = IdToRow[accountId];
            IdToRow[accountId].UpdateData( row.ID, row.AccountId, newAccountName, row.SteamId );
        }
    }

	/// <summary>
	/// Only reapplies each row's stored highlight without changing which players are listed.
	/// </summary>
	public void Show( bool isTeams )
	{
		foreach( LobbyPlayerRow row in BluePlayerRows )
		{
			row.Refresh();
		}
		foreach( LobbyPlayerRow row in RedPlayerRows )
		{
			row.Refresh();
		}
		foreach( LobbyPlayerRow row in FFAPlayerRows )
		{
			row.Refresh();
		}
	}
    public void Hide()
    {
        foreach ( LobbyPlayerRow row in BluePlayerRows )
        {
            row.Clear();
        }
        foreach ( LobbyPlayerRow row in RedPlayerRows )
        {
            row.Clear();
        }
        foreach ( LobbyPlayerRow row in FFAPlayerRows )
        {
            row.Clear();
        }
        // A new map is needed because every cleared row no longer belongs to any account.
        IdToRow = new Dictionary<Guid, LobbyPlayerRow>();
    }

    public void UpdateData( LobbyData data, bool isTeams )
    {
        NGUITools.SetActive( Teams, isTeams );
        NGUITools.SetActive( FFA, !isTeams );

        foreach ( LobbyPlayerRow blueRow in BluePlayerRows )
        {
            blueRow.Clear();
        }

        foreach ( LobbyPlayerRow redRow in RedPlayerRows )
        {
            redRow.Clear();
        }

        foreach ( LobbyPlayerRow ffaRow in FFAPlayerRows )
        {
            ffaRow.Clear();
        }
        // Starting from empty pools, players fill rows top-down in the order the snapshot lists
        // them: blue, then red, then no-team players into the FFA pool.
        IdToRow = new Dictionary<Guid, LobbyPlayerRow>();

        List<LobbyData.LobbyPlayerData> blueTeam;
        if( data.Players.TryGetValue( TwitchTeams.BLUE, out blueTeam ) )
        {
            foreach( LobbyData.LobbyPlayerData player in blueTeam )
            {
                AssignToTeam( player.AccountName, player.AccountId, player.Id, TwitchTeams.BLUE );
            }
        }

        List<LobbyData.LobbyPlayerData> redTeam;
        if( data.Players.TryGetValue( TwitchTeams.Red, out redTeam ) )
        {
            foreach( LobbyData.LobbyPlayerData player in redTeam )
            {
                AssignToTeam( player.AccountName, player.AccountId, player.Id, TwitchTeams.Red );
            }
        }

        List<LobbyData.LobbyPlayerData> noTeam;
        if( data.Players.TryGetValue( TwitchTeams.None, out noTeam ) )
        {
            foreach( LobbyData.LobbyPlayerData player in noTeam )
            {
                AssignToTeam( player.AccountName, player.AccountId, player.Id, TwitchTeams.None );
            }
        }
    }

    private void AssignToTeam( string playerName, Guid accountId, int id, TwitchTeams team )
    {
        LobbyPlayerRow oldRow = null;
        // A player already shown elsewhere is taken out first, which also compacts the pool they
        // left, so one account never has two rows and IdToRow.Add can't meet a duplicate key.
        if ( IdToRow.TryGetValue( accountId, out oldRow ) )
        {
            if ( oldRow.Team == team )
            {
                // Already on the team we are trying to assign to.
                return;
            }
            RemovePlayer( accountId );
        }

        LobbyPlayerRow row = GetNewRow( team );
        if( row != null )
        {
            row.PlayerName.text = playerName;
            row.OCR.text = string.Empty;
            row.Empty = false;

            row.AccountId = accountId;
            // Highlight here matches the account name against the local profile, while
            // LobbyPlayerRow.UpdateData matches Steam ids.
            NGUITools.SetActive( row.HighlightedState, ( playerName.Equals( ProfileManager.Profile.AccountName ) && enabled ) );

			IdToRow.Add( accountId, row );
        }
        else
        {
            // A full pool leaves the player without a row and out of IdToRow, so a later
            // RemovePlayer for them only logs.
            Debug.Log( "Could Not Find Empty Slot In " + team.ToString() );
        }
    }

	public void AssignToTeam( LobbyTeamAssignment teamAssignment )
	{
		var accountName = teamAssignment.AccountName;
		var id = teamAssignment.Id;
		var team = teamAssignment.Team;

		AssignToTeam( accountName, teamAssignment.AccountId, id, team );
	}

	public void AssignToTeam( PeerJoinedLobby Peer )
	{
		// Only want to add players with the NO_TEAM designation here, other joins are handled by the server messages.
		if ( Peer.Team == TwitchTeams.None )
		{
			var accountName = Peer.AccountName;
			var team = Peer.Team;

			AssignToTeam( accountName, Peer.AccountId, -1, team );
		}
	}
	
    /// <summary>
    /// Any team other than BLUE or Red draws from the FFA pool; returns null when the pool has no
    /// Empty row.
    /// </summary>
    private LobbyPlayerRow GetNewRow( TwitchTeams team )
    {
        LobbyPlayerRow newRow = null;
        if( team.Equals( TwitchTeams.BLUE ) )
        {
            for( int i = 0; i < BluePlayerRows.Count; i++ )
            {
                if( BluePlayerRows[i].Empty )
                {
                    newRow = BluePlayerRows[i];
                    break;
                }
            }
        }
        else if( team.Equals( TwitchTeams.Red ) )
        {
            for( int i = 0; i < RedPlayerRows.Count; i++ )
            {
                if( RedPlayerRows[i].Empty )
                {
                    newRow = RedPlayerRows[i];
                    break;
                }
            }
        }
        else
        {
            for( int i = 0; i < FFAPlayerRows.Count; i++ )
            {
                if( FFAPlayerRows[i].Empty )
                {
                    newRow = FFAPlayerRows[i];
                    break;
                }
            }
        }

        return newRow;
    }

    public void RemovePlayer( PeerLeftLobby leave )
    {
        RemovePlayer( leave.AccountId );
    }

    /// <summary>
    /// Moves one player per call into the first empty slot and recurses. Example: A, empty, B, C
    /// becomes A, B, empty, C, then A, B, C, empty; the last call finds nothing after the empty row
    /// and stops.
    /// </summary>
    private void SortTeamList( List<LobbyPlayerRow> sortList )
    {
        // Find the first empty row.
        int lastEmptyIndex = GetLastEmptyIndex( sortList );

        // Were any players Empty.
        if( lastEmptyIndex != -1 )
        {
            // loop through starting with the first non-emptynames
            for( int i = lastEmptyIndex + 1; i < sortList.Count; i++ )
            {
                if( !sortList[i].Empty )
                {
			        // move the non-empty row data up.
                    sortList[lastEmptyIndex].PlayerName.text = sortList[i].PlayerName.text;
                    sortList[lastEmptyIndex].OCR.text = sortList[i].OCR.text;
                    sortList[lastEmptyIndex].Empty = false;
					sortList[lastEmptyIndex].AccountId = sortList[i].AccountId;
                    // The moved account is re-keyed to its new row so later removals and renames
                    // find the right slot.
                    IdToRow.Remove( sortList[i].AccountId );

                    // clear the old data
                    sortList[i].PlayerName.text = string.Empty;
                    sortList[i].OCR.text = string.Empty;
					sortList[i].AccountId = Guid.Empty;
                    sortList[i].Empty = true;

                    IdToRow.Add( sortList[lastEmptyIndex].AccountId, sortList[lastEmptyIndex] );
                    SortTeamList( sortList );

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first Empty index, or -1 for a pool with no free row, which SortTeamList treats
    /// as nothing to compact.
    /// </summary>
    private int GetLastEmptyIndex( List<LobbyPlayerRow> sortList )
    {
        for( int i = 0; i < sortList.Count; i++ )
        {
            if( sortList[i].Empty )
            {
                return i;
            }
        }

        return -1;
    }

	private void RemovePlayer( Guid accountId )
    {
        LobbyPlayerRow row = null;
        if ( IdToRow.TryGetValue( accountId, out row ) )
        {
            if( row != null )
            {
                // The row is cleared before its pool is found, and Clear keeps it in its list, so
                // the Contains checks below still locate it.
                row.Clear();
            }

            IdToRow.Remove( accountId );

            bool isBlue = BluePlayerRows.Contains( row ); 
            bool isRed = RedPlayerRows.Contains( row );
            // A row in neither colored pool is taken to be in the FFA pool.
            List<LobbyPlayerRow> teamList = ( isBlue ? BluePlayerRows : ( isRed ? RedPlayerRows : FFAPlayerRows ) );  

            // Move the rows that were below the order so that there is not empty rows in the middle of the list.
            SortTeamList( teamList );
        }
        else
        {
            // Unknown ids only log and change nothing, so a leave for a player who never got a row
            // has no effect on the pools.
            Debug.Log( "Could not find player " + accountId + " in a team" );
        }
    }        
}
