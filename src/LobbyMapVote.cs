/*
 * Drives one round of lobby map voting. StartMapVote fills up to four tiles from map ids, keeps a
 * vote count and a tile for each id, and hooks click and hover handlers. A click dispatches
 * MapVoteSignal with the tile's map id and unhooks clicks, so each player votes once. Counts
 * change only through Vote. MapSelected switches to the result view and loads the chosen map's
 * images. ResetMapVote unhooks the handlers and clears both dictionaries before the next round.
 */
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

/// <summary>
/// Controller script for the Lobby map vote prefab.
/// </summary>
public partial class LobbyMapVote : MonoBehaviour
{
    /// <summary>
    /// Found at the end of StartMapVote; the portrait callback uses it, so MapSelected depends on a
    /// prior StartMapVote.
    /// </summary>
    LoadingOverlay loadingOverlay;

    /// <summary>
    /// Starts the lobby map vote
    /// </summary>
    /// <param name="maps">List of map id's</param>
    /// <param name="voteEndTime">The vote end time.</param>
    public void StartMapVote(List<string> maps, float voteEndTime)
    {
        NGUITools.SetActive(ActiveVote, true);
        NGUITools.SetActive(VoteFinished, false);

        // i advances for every id, even one with no map definition, so ids keep their positional
        // tile: for [a, missing, c], tiles 0 and 2 are filled and tile 1 is left as it was. Ids
        // past the fourth are ignored.
        int i = 0;
        foreach (string mapId in maps)
        {
            if (i < 4)
            {
                MapDefinition map = GlobalGameData.Data.GetMapByID(mapId);

                if (map != null)
                {
                    LobbyMapVoteTile tile = MapTiles.ElementAt(i);
                    tile.Init(map.Id, map.DisplayName, map.IconImage);

                    // Dictionary.Add throws on a key that is already present, so a duplicate id,
                    // or a second StartMapVote without ResetMapVote, raises an exception.
                    IdToVotes.Add(mapId, 0);
                    IdToTile.Add(mapId, tile);

                    UIEventListener.Get(tile).onClick += OnClick;
                    UIEventListener.Get(tile).onHover += OnHover;
                }
                else
                {
                    Debug.LogError("Could not find map definition for lobby vote with id: " + mapId);
                }
            }

            ++i;
        }

        TimerLabelText.text = LocDataManager.GetString(LocStrings.LobbyMapVote_ChooseMap);

        loadingOverlay = FindObjectOfType<LoadingOverlay>();
    }

    /// <summary>
    /// Resets the map vote
    /// </summary>
    public void ResetMapVote()
    {
        foreach (LobbyMapVoteTile tile in MapTiles)
        {
            UIEventListener.Get(tile).onClick -= OnClick;
            UIEventListener.Get(tile).onHover -= OnHover;
        }

        // Emptying both maps lets the next StartMapVote add the same ids again.
        IdToVotes.Clear();
        IdToTile.Clear();
    }

    /// <summary>
    /// Updates the vote count for a specific map.
    /// </summary>
    /// <param name="mapId">An id of a map that matches an existing map vote tile.</param>
    /// <param name="mySelection">Whether my client made the selection.</param>
    public void Vote(string mapId, bool mySelection)
    {
        LobbyMapVoteTile tile = null;
        // Ids that have no tile this round are ignored.
        if (IdToTile.TryGetValue(mapId, out tile))
        {
            // Increments first and then shows the new value, e.g. a stored 2 becomes 3 and the
            // label reads "3".
            tile.VoteCount.text = (++IdToVotes[mapId]).ToString();
            // Only the local player's own vote dims every other tile.
            if (mySelection)
            {
                foreach (LobbyMapVoteTile nonSelectedTile in IdToTile.Values)
                {
                    if (nonSelectedTile != tile)
                    {
                        NGUITools.SetActive(nonSelectedTile.NonSelectedState, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Displays the map selected state.
    /// </summary>
    /// <param name="mapId">The map id that has been selected.</param>
    public void MapSelected(string mapId)
    {
        NGUITools.SetActive(ActiveVote, false);
        NGUITools.SetActive(VoteFinished, true);
        MapDefinition map = GlobalGameData.Data.GetMapByID(mapId);
        if (map != null)
        {
            // Both loads complete asynchronously through callbacks: the icon fills BigMapImage and
            // the portrait goes to the loading overlay.
            WebTextureManager.GetWebTexture(map.IconImage, null, OnBigImageLoad);

            // The localized prefix is joined directly to the display name, with no separator
            // added.
            NextMapText.text = LocDataManager.GetString(LocStrings.LobbyMapVote_NextMap) + map.DisplayName;

            WebTextureManager.GetWebTexture(map.PortraitImage, null, OnLoadImageDone);
        }
    }

    void OnLoadImageDone(WebTexture webTexture)
    {
        loadingOverlay.SetLoadingTest(webTexture);
    }

    public void StartingMatch(float startTime)
    {
        if (TimerLabelText != null)
        {
            TimerLabelText.text = LocDataManager.GetString(LocStrings.LobbyMapVote_StartingMatch);
        }
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.HideInput();
    }

    void OnBigImageLoad(WebTexture webTexture)
    {
        BigMapImage.mainTexture = webTexture.Image;
    }

    void OnHover(GameObject go, bool toShow)
    {
        LobbyMapVoteTile tile = go.GetComponent<LobbyMapVoteTile>();

        if (tile)
        {
            NGUITools.SetActive(tile.HoverState, toShow);
        }
    }

    void OnClick(GameObject go)
    {
        LobbyMapVoteTile tile = go.GetComponent<LobbyMapVoteTile>();

        if (tile)
        {
            MapVoteSignal.Dispatch(tile.MapId);

            // Only click handlers are removed, so hover highlighting keeps working after voting.
            foreach (LobbyMapVoteTile vTile in MapTiles)
            {
                UIEventListener.Get(vTile).onClick -= OnClick;
            }
        }
    }
}
