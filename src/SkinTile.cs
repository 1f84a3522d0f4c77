/*
 * Displays one skin. UpdateData stores the mod id, shows the buy button only when the skin is
 * unpurchased, shows the border when it is equipped, sets the cost and a name tooltip, and starts
 * the image load. A buy click sends the stored id through BuySkinSignal. SetDefault hides all
 * three overlays and loads only the default image.
 */
using UnityEngine;

public partial class SkinTile : MonoBehaviour, ITooltipTarget
{
	// local copy of the mod id
	public string ModId;
	
	/// <summary>
	/// Updates the data of the mod tile.
	/// </summary>
	public void UpdateData(string modId, string imageUrl, bool purchased, bool equipped, int cost, string name)
	{
		ModId = modId;
		NGUITools.SetActive(BuyButton.gameObject, !purchased);
		NGUITools.SetActive(ActiveBorder.gameObject, equipped);
		Cost.text = cost.ToString();
		WebTextureManager.GetWebTexture(imageUrl, null, OnLoad);
		NGUITools.SetActive(HoverState, false);

		if (!purchased)
		{
			UIEventListener.Get(BuyButton.gameObject).onClick += OnSkinBuyButton;
		}

		Data = new TextTooltipData(name);
	}

	public void SetDefault(string defaultSkinPath)
	{
		NGUITools.SetActive(BuyButton.gameObject, false);
		NGUITools.SetActive(ActiveBorder.gameObject, false);
		NGUITools.SetActive(HoverState.gameObject, false);

		WebTextureManager.GetWebTexture(defaultSkinPath, null, OnLoad);
	}

	private void OnSkinBuyButton(GameObject go)
	{
		BuySkinSignal.Dispatch(ModId);
	}

	private void OnLoad(WebTexture webTexture)
	{
		if (Image != null)
		{
			Image.mainTexture = webTexture.Image;
			// Clamp keeps edge pixels from wrapping to the opposite side when the texture is
			// sampled at its borders.
			Image.mainTexture.wrapMode = TextureWrapMode.Clamp;
		}
	}

	// TOOLTIP

	public ITooltipData GetTooltipData()
	{
		return Data;
	}

	public UIWidget GetTooltipTarget()
	{
		return Bounds;
	}

}
