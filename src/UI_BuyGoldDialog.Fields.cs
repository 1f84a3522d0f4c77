using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

public partial class UI_BuyGoldDialog
{
	public float additionalHeight;
	public UISlicedSprite bodyBackground;
	public UISlicedSprite border;
	public Texture2D BuyGoldHeaderImage;
	public GameObject closeButton;
	public IPopupData data; // also: BuyGoldDialogData=3
	public UITexture header;
	public UITextField headerField;
	public float headerFieldOffsetY;
	public float headerOffsetY;
	public Texture2D NotEnoughGoldHeaderImage;
	public UISlicedSprite scrim;
	public PurchaseItemDefinition selectedPurchaseItem;
	UI_BuyGoldDialog.BuyGoldRow template;
	public LoadoutTile tile;
	public UITexture tileBackground;
	public float tileOffsetY;
	public GameObject window;
}
