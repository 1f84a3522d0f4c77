/*
 * Holds one player slot of the lobby list: UpdateData fills it and highlights it when its Steam id
 * matches the local profile, Refresh reapplies that stored highlight, and Clear marks it Empty for
 * reuse.
 */
using UnityEngine;
using Twitch;
using System;

public partial class LobbyPlayerRow : MonoBehaviour {

    public void UpdateData( int id, Guid accountId, string accountName, ulong steamId )
    {
        AccountId = accountId;
        PlayerName.text = accountName;
        ID = id;
        SteamId = steamId;

        Highlight = ( steamId == ProfileManager.Profile.SteamId );

        // Player's row is highlighted by default.
        NGUITools.SetActive( HighlightedState, ( Highlight && enabled ) );

        // A row with an empty account name counts as free, so GetNewRow can hand it out.
        Empty = ( accountName == string.Empty );
    }

	public void Refresh()
	{
		NGUITools.SetActive( HighlightedState, Highlight );
	}
	
    public void Clear()
    {
        Empty = true;
        this.name = string.Empty;
        PlayerName.text = string.Empty;
        OCR.text = string.Empty;
        NGUITools.SetActive( HighlightedState, false );
        ID = 0;
        Team = null;
    }
}
