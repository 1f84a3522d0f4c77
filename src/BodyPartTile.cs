/*
 * Shows one avatar part reward as a tile. DataBind writes the count label, clips the label
 * material and requests the part's tile image, which HandleWebTextureLoaded applies when it
 * arrives.
 */
using UnityEngine;
using UI;
using Twitch;

public partial class BodyPartTile : MonoBehaviour
{
    #region Members

    public static string PREFAB_PATH = "Prefabs/UI/HUD/BodyPartTile";

    #endregion

    public virtual void DataBind(string partID, int count)
    {
        CountLabel.text = "X" + count;
        var definition = GlobalGameData.Data.AvatarPartsByID[partID];
        CountLabel.GetComponent<Renderer>().material.SetFloat("_UpperClipY", 0.375f);
        CountLabel.GetComponent<Renderer>().material.SetFloat("_LowerClipY", 0.08f);

        string fullPath = "GameImages/";
        string path = definition.TileImage;
        // The folder is added only when it is missing, so "a.png" becomes "GameImages/a.png" while
        // "GameImages/a.png" stays unchanged.
        if (!path.StartsWith(fullPath))
        {
            path = fullPath + path;
        }

        WebTextureManager.GetWebTexture(path, TextureFormat.DXT5, null, HandleWebTextureLoaded);
    }

    private void HandleWebTextureLoaded(WebTexture webTexture)
    {
        Texture.mainTexture = webTexture.Image;
    }
}
