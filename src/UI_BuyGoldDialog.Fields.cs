using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

public partial class UI_BuyGoldDialog
{
	private partial class BuyGoldRow
	{
		/// <summary>
		/// Back-reference to the owning dialog. The row type is private to UI_BuyGoldDialog.
		/// </summary>
		public UI_BuyGoldDialog Dialog;
		public GameObject gameObject;
		public UISlicedSprite Background;
		public UISlicedSprite Shadow;
		public UITexture GoldImage;
		public UITextField GoldField;
		public UITextField BonusField;
		public UITextField PriceField;
		public UIButton BuyButton;
		public PurchaseItemDefinition purchaseItem;
	}

	public float additionalHeight;
	public UISlicedSprite bodyBackground;
	public UISlicedSprite border;
	public Texture2D BuyGoldHeaderImage;
	public GameObject closeButton;
	public BuyGoldDialogData data;
	public Texture[] GoldImages;
	public UITexture header;
	public UITextField headerField;
	public float headerFieldOffsetY;
	public float headerOffsetY;
	public Texture2D NotEnoughGoldHeaderImage;
	public UISlicedSprite scrim;
	public PurchaseItemDefinition selectedPurchaseItem;
	/// <summary>
	/// Must stay private, because a public field of the private BuyGoldRow type would not compile.
	/// </summary>
	UI_BuyGoldDialog.BuyGoldRow template;
	public LoadoutTile tile;
	public UITexture tileBackground;
	public float tileOffsetY;
	public GameObject window;
}
