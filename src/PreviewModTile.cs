/*
 * Shows the preview marker tile. UpdateData toggles the active background and tints the background
 * image. SetTileTexture requests two fixed images, and their load callbacks fill in the background
 * and overlay textures.
 */
using UnityEngine;
using IxroNix;

public partial class PreviewModTile : MonoBehaviour
{
	/// <summary>
	/// Updates the data of the mod tile.
	/// </summary>
	/// <param name="active">True if this mod tile is the active mod.</param>
	public void UpdateData(bool active, string imageUrl)
	{
		NGUITools.SetEnabled(ActiveBackground, active);

		if (BackgroundImage != null)
			BackgroundImage.color = ColorTG.FromHex(0x323232, 1.0f);
	}

	private void OnLoadBackgroundTexture(WebTexture webTex)
	{
		// The load can finish after the tile is destroyed. Unity's overloaded null check on this
		// catches that case before the texture is assigned.
		if (this != null && BackgroundImage != null)
		{
			BackgroundImage.mainTexture = webTex.Image;
		}
	}

	private void OnLoadOverlayTexture(WebTexture webTex)
	{
		if (this != null && OverlayImage != null)
		{
			OverlayImage.mainTexture = webTex.Image;
		}
	}

	public void SetTileTexture(UITexture tex)
	{
		string bgPath = "GameImages/WeaponMods/MI_Gradient_Greyscale_Dark_Bkg.png";
		if (BackgroundImage != null)
			WebTextureManager.GetWebTexture(bgPath, null, OnLoadBackgroundTexture);

		string dollarIcon = "GameImages/WeaponMods/MI_Icon_PreviewEye.png";
		if (OverlayImage != null)
			WebTextureManager.GetWebTexture(dollarIcon, null, OnLoadOverlayTexture);
	}

}
