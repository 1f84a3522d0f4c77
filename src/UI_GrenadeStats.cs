/*
 * Shows the grenade HUD element: a background, quantity text and a type icon centred on a fixed x
 * position. Awake caches the children and the icon's original x, forces the initial type's icon to
 * load and shows "--" for the quantity. IsVisible toggles all three parts together.
 */
using Twitch;
using UnityEngine;

public partial class UI_GrenadeStats : MonoBehaviour
{
	private void Awake()
	{
		this.background = base.transform.Find("Background").GetComponent<GUITexture>();
		this.quantityField = base.transform.Find("Quantity Field").GetComponent<GUIText>();
		this.grenadeIcon = base.transform.Find("Grenade Icon").GetComponent<GUITexture>();
		this.defaultIconX = this.grenadeIcon.pixelInset.x;
		GrenadeType initialType = this.grenadeType;
		// The bitwise complement differs from the initial type, so SetGrenadeType below passes its
		// same-type check and loads the icon.
		this.grenadeType = ~initialType;
		this.SetGrenadeType(initialType);
		this.SetGrenadeQuantity(-1);
	}

	public bool IsVisible
	{
		get
		{
			return this.isVisible;
		}
		set
		{
			// Assigning the current value again does nothing.
			if (this.isVisible == value)
			{
				return;
			}
			this.isVisible = value;
			this.background.enabled = this.isVisible;
			this.quantityField.enabled = this.isVisible;
			this.grenadeIcon.enabled = this.isVisible;
		}
	}

	public void SetGrenadeType(GrenadeType grenadeType)
	{
		if (this.grenadeType == grenadeType)
		{
			return;
		}
		this.grenadeType = grenadeType;
		Texture2D grenadeTypeIcon = GlobalResources.GetGlobalResources().GetGrenadeTypeIcon(grenadeType.ToString());
		if (grenadeTypeIcon == null)
		{
			Debug.LogWarning("Grenade type is null. Cannot set grenade HUD icon.");
			return;
		}
		this.grenadeIcon.GetComponent<GUITexture>().texture = grenadeTypeIcon;
		Rect pixelInset = this.grenadeIcon.GetComponent<GUITexture>().pixelInset;
		pixelInset.width = (float)grenadeTypeIcon.width;
		pixelInset.height = (float)grenadeTypeIcon.height;
		// Centres the icon on the original x: defaultIconX 100 with a 64-pixel icon gives 68.
		// width / 2 is integer division, so a 65-pixel icon also subtracts 32.
		pixelInset.x = this.defaultIconX - grenadeTypeIcon.width / 2;
		this.grenadeIcon.GetComponent<GUITexture>().pixelInset = pixelInset;
	}

	public void SetGrenadeQuantity(int quantity)
	{
		if (quantity < 0)
		{
			this.quantityField.GetComponent<GUIText>().text = "--";
		}
		else
		{
			this.quantityField.GetComponent<GUIText>().text = quantity.ToString();
		}
	}
}
