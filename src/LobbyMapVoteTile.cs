using System;
using Twitch;
using UnityEngine;

/// <summary>
/// Controller script for the Lobby map vote tile prefab.
/// </summary>
public partial class LobbyMapVoteTile : MonoBehaviour
{
    /// <summary>
    /// Initializes the map vote tile.
    /// </summary>
    /// <param name="mapId">A map definition Id</param>
    /// <param name="mapName">The map name</param>
    /// <param name="imgUrl">The map image to load</param>
    public void Init(string mapId, string mapName, string imgUrl)
    {            
        // The vote count starts at "0" and both overlays are cleared so a reused tile shows no
        // earlier vote.
        MapId = mapId;
        VoteCount.text = "0";
        MapName.text = mapName;

        NGUITools.SetActive(HoverState, false);
        NGUITools.SetActive(NonSelectedState, false);

        WebTextureManager.GetWebTexture(imgUrl, null, OnLoad);
    }

    void OnLoad(WebTexture webTexture)
    {
        // Texture errors are logged, not rethrown, so one failed image leaves the other tiles
        // working.
        try
        {
            NGUITools.SetActive(Texture.gameObject, false);
            Texture.mainTexture = webTexture.Image;

            if (gameObject.activeSelf)
                NGUITools.SetActive(Texture.gameObject, true);
        }
        catch (Exception exc)
        {
            Debug.LogError(exc.Message, this);
        }
    }
}
