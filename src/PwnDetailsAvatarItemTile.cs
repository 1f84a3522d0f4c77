/*
 * Shows an avatar part's tile image. DataBind passes the part's TileImage path to LoadImage, which
 * requests a web texture. OnLoad then assigns it and shows the texture again only if the tile's
 * object is active.
 */
using System;
using Twitch;
using UnityEngine;

public partial class PwnDetailsAvatarItemTile : MonoBehaviour
{
    public static string PREFAB_PATH = "Prefabs/UI/HUD/PwnDetailsAvatarItemTile";

    public virtual void DataBind(AvatarPartDefinition def)
    {
        LoadImage(def.TileImage);
    }

    public void LoadImage(string path)
    {
        WebTextureManager.GetWebTexture(path, null, OnLoad);
    }

    void OnLoad(WebTexture webTexture)
    {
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
