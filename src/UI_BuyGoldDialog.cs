/*
 * Shows a popup that lists gold packages for purchase, optionally headed by a tile for an item the
 * player could not afford. Awake caches the window parts, wraps the RowTemplate child as the first
 * row and records fixed heights and offsets from the prefab layout, so UpdateData must run after
 * Awake. UpdateData fills one row for each package shown on the credits dialog, cloning the
 * template as needed, then resizes the window around the rows. A row's buy button leads to
 * Purchase, which asks the hosting page to show its purchase panel, opens a waiting popup and
 * hides this dialog as Purchased.
 */
#pragma warning disable 618
#pragma warning disable 612

using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

public partial class UI_BuyGoldDialog : BasePopup
{
	#region Unity Window Attributes
	private partial class BuyGoldRow
	{
		// attributes
		public float height
		{
			get
			{
				// A row's height is its background's vertical scale plus its shadow's; UpdateData
				// uses it as the spacing between stacked rows and to size the window.
				return Background.transform.localScale.y + Shadow.transform.localScale.y;
			}
		}

		// methods
		public BuyGoldRow(UI_BuyGoldDialog dialog, Transform trans)
		{
			// Widgets are found by child name, so the template and every clone of it must keep
			// these children.
			Dialog = dialog;
			gameObject = trans.gameObject;
			Background = trans.Find("Background").GetComponent<UISlicedSprite>();
			Shadow = trans.Find("Shadow").GetComponent<UISlicedSprite>();
			GoldImage = trans.Find("Image").GetComponent<UITexture>();
			GoldField = trans.Find("GoldText").GetComponent<UITextField>();
			BonusField = trans.Find("BonusText").GetComponent<UITextField>();
			PriceField = trans.Find("PriceText").GetComponent<UITextField>();
			BuyButton = trans.Find("BuyButton").GetComponent<UIButton>();
		}

		private void onBuyClicked(GameObject go)
		{
			// Hands this row's stored package to the dialog, which records it as the selected item
			// and starts the purchase.
			Dialog.OnBuyButtonClicked(purchaseItem);
		}

		public void SetValues(PurchaseItemDefinition pi, Texture goldTexture, float minGoldPerDollar)
		{
			// A row without a texture hides its image instead of showing an empty one.
			GoldImage.enabled = (goldTexture != null);
			GoldImage.mainTexture = goldTexture;
			purchaseItem = pi;

			// The bonus is measured against the lowest gold-per-price rate among the shown rows: a
			// package at that rate gets empty bonus text, while one at 12 against a minimum of 10
			// passes (12 - 10) * 10 = 20 to the bonus string.
			float goldPerDollar = purchaseItem.NumCredits / purchaseItem.Price;
			if (goldPerDollar <= minGoldPerDollar)
			{
				BonusField.text = string.Empty;
			}
			else
			{
				BonusField.text = LocDataManager.FormatString(LocStrings.CreditDialogBonus, (goldPerDollar - minGoldPerDollar) * 10f);
			}
			GoldField.text = ClientStringUtilities.CommaizeLargeNumber(purchaseItem.NumCredits) + LocDataManager.GetString(LocStrings.CreditDialogGold);
			// CurrencyLabel is the format pattern, and the formatted price is inserted at its
			// placeholder.
			PriceField.text = string.Format(purchaseItem.CurrencyLabel, ClientStringUtilities.CommaizeLargeNumber(purchaseItem.Price));

			// The click handler reads purchaseItem, so the button buys whatever package this call
			// stored.
			UIEventListener.Get(BuyButton).onClick += onBuyClicked;
		}
	}
	#endregion

	#region Unity Window Attributes
	protected override void Awake()
	{
		base.Awake();

		scrim = transform.Find("CenterAnchor/Scrim").GetComponent<UISlicedSprite>();
		window = transform.Find("CenterAnchor/DialogWindow").gameObject;
		border = transform.Find("CenterAnchor/DialogWindow/Border").GetComponent<UISlicedSprite>();
		bodyBackground = transform.Find("CenterAnchor/DialogWindow/BodyBackground").GetComponent<UISlicedSprite>();
		tileBackground = transform.Find("CenterAnchor/DialogWindow/TileBackground").GetComponent<UITexture>();
		header = transform.Find("CenterAnchor/DialogWindow/Header").GetComponent<UITexture>();
		headerField = transform.Find("CenterAnchor/DialogWindow/HeaderText").GetComponent<UITextField>();
		closeButton = transform.Find("CenterAnchor/DialogWindow/CloseButton").gameObject;
		template = new BuyGoldRow(this, transform.Find("CenterAnchor/DialogWindow/RowTemplate"));
		// additionalHeight is the body height not taken by the one template row; this fixed space
		// for header and margins is kept when the body is resized for any number of rows.
		additionalHeight = bodyBackground.transform.localScale.y - template.height;
		// These offsets record how far the header, header text and tile sit below the body's top
		// edge in the prefab, so UpdateData can keep the same gaps after changing the body height.
		headerOffsetY = 0.5f * bodyBackground.transform.localScale.y - header.transform.localPosition.y;
		headerFieldOffsetY = 0.5f * bodyBackground.transform.localScale.y - headerField.transform.localPosition.y;
		tileOffsetY = 0.5f * bodyBackground.transform.localScale.y - tileBackground.transform.localPosition.y;

		UIEventListener.Get(closeButton).onClick += OnCloseClicked;
		UIEventListener.Get(scrim).onClick += OnScrimClicked;
	}

	private void Update()
	{
		// Waits until a locale is known, then disables this component so the work below runs once.
		if (LocDataManager.Locale != null)
		{
			base.enabled = false;

			// load the correct locale-specific header texture
			if (LocDataManager.Locale != "en")
			{
				// Only non-English locales fetch replacement header textures, named after the
				// built-in textures.
				WebTextureManager.GetLocaleSpecificWebTexture(BuyGoldHeaderImage.name + ".png", null, HandleTextureLoaded);
				WebTextureManager.GetLocaleSpecificWebTexture(NotEnoughGoldHeaderImage.name + ".png", null, HandleTextureLoaded);
			}
		}
	}

	private void HandleTextureLoaded(WebTexture webTexture)
	{
		// Picks which header a downloaded texture replaces by whether its URL contains that
		// header's name, testing the buy-gold header first. It then refreshes the header so a
		// replacement shows at once.
		if (!string.IsNullOrEmpty(BuyGoldHeaderImage.name) && webTexture.URL.Contains(BuyGoldHeaderImage.name))
		{
			BuyGoldHeaderImage = webTexture.Image;
		}
		else if (!string.IsNullOrEmpty(NotEnoughGoldHeaderImage.name) && webTexture.URL.Contains(NotEnoughGoldHeaderImage.name))
		{
			NotEnoughGoldHeaderImage = webTexture.Image;
		}
		UpdateHeader();
	}

	private void UpdateHeader()
	{
		// With no item the dialog is a plain gold store with no header text; with an item it shows
		// the not-enough-gold header and message.
		if (data == null || data.Item == null)
		{
			header.mainTexture = BuyGoldHeaderImage;
			headerField.text = string.Empty;
		}
		else
		{
			header.mainTexture = NotEnoughGoldHeaderImage;
			headerField.text = LocDataManager.GetString(LocStrings.BuyGoldHeader_NotEnoughGold);
		}
	}
	#endregion

	#region Game Window Handling
	public override void Accept()
	{
		base.Accept();
	}

	public override void Decline()
	{
		base.Decline();
		Hide(BuyGoldDialogDismissedType.Close);
	}

	private void OnCloseClicked(GameObject go)
	{
		Hide(BuyGoldDialogDismissedType.Close);
	}

	private void OnScrimClicked(GameObject go)
	{
		// A click outside the window closes the dialog only when its data allows it.
		if (data.ScrimDismisses)
		{
			Hide(BuyGoldDialogDismissedType.Close);
		}
	}

	private void Hide(BuyGoldDialogDismissedType type)
	{
		// The caller's callback learns the dismissal reason before the popup signal is sent with
		// false for this dialog's data.
		if (data.Callback != null)
		{
			data.Callback(type);
		}
		PopupSignal.Dispatch(data, false);
	}

	private void OnBuyButtonClicked(PurchaseItemDefinition pi)
	{
		selectedPurchaseItem = pi;
		Purchase();
	}

	private void onDialogClosed(SimpleDialogDismissedType type)
	{
		// When a simple dialog closes with OK, the purchase runs again for the item already
		// selected.
		if (type == SimpleDialogDismissedType.OK)
		{
			Purchase();
		}
	}

	private void Purchase()
	{
		WorldAudioManager.Instance.PlayAudio(GlobalResources.GetGlobalResources().Sounds.Menu.Purchase.GetComponent<AudioSource>().clip,
			WorldAudioManager.AudioSourceType.GUI, Camera.main.transform);
		// The purchase itself happens outside the game: the item id goes to the hosting page's
		// ShowPurchasePanel function, and the game only opens a popup asking the player to wait.
		Application.ExternalCall("ShowPurchasePanel", selectedPurchaseItem.Id);
		SimpleDialogData sdd = new SimpleDialogData();
		sdd.TitleText = LocDataManager.GetString(LocStrings.WaitForPopup_Title);
		sdd.BodyText = LocDataManager.GetString(LocStrings.WaitForPopup_Body);
		sdd.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
		PopupSignal.Dispatch(sdd, true);
		Hide(BuyGoldDialogDismissedType.Purchased);
	}
	#endregion

	#region IWindow Implementation
	public override void UpdateData(IPopupData dialogData)
	{
		base.UpdateData(dialogData);

		data = (BuyGoldDialogData)dialogData;

		// set up header based on whether we're buyling gold to purchase something or not
		UpdateHeader();

		// destroy old tile if it exists
		if (tile != null)
		{
			// A tile from an earlier UpdateData is destroyed so only one is shown.
			Destroy(tile.gameObject);
		}
		if (data.Item != null)
		{
			// load new tile
			string tilePath = LoadoutTile.GetPrefabPath(data.Item);
			if (!string.IsNullOrEmpty(tilePath))
			{
				tile = GameObjectUtilities.CreatePrefab<LoadoutTile>(tilePath, window);
				tile.DataBind(data.Item, null);
				tile.HackyCrap();

				// remove the rollover sound effect and such
				var bsComps = tile.GetComponentsInChildren<UIButtonSound>();
				// The tile is only for display here, so its button sounds are removed and its text
				// fields get SetClip(1f, 0f).
				foreach (var bs in bsComps)
				{
					Destroy(bs);
				}
				var tfComps = tile.GetComponentsInChildren<UITextField>();
				foreach (var tf in tfComps)
				{
					tf.SetClip(1f, 0f);
				}
				// The tile takes the placeholder background's position, and the background is then
				// hidden.
				tile.transform.localPosition = tileBackground.transform.localPosition;
			}
		}
		// The placeholder background is hidden whether or not a tile was made.
		tileBackground.enabled = false;

		// gather a list of the rows we'll show
		List<PurchaseItemDefinition> availablePurchases =
			GlobalGameData.Data.PurchaseItemsByID.Values.
				Where(n => n.DisplayOnCreditsDialog).
				OrderByDescending(n => n.Price).
				ToList();

		// size the window
		float rowHeight = template.height;
		// Width is fixed at 600; height is the fixed space plus one row height per package, for
		// example 150 + 3 * 100 = 450.
		Vector2 size = new Vector2(600f, additionalHeight + (availablePurchases.Count * rowHeight));

		// figure out min gold/$1
		float minGoldPerDollar = 100000f;
		foreach (PurchaseItemDefinition pid in availablePurchases)
		{
			// The minimum starts high so that the first package's rate replaces it.
			minGoldPerDollar = Mathf.Min(minGoldPerDollar, pid.NumCredits / pid.Price);
		}

		// show each row
		int rowCount = 0;
		// The first package reuses the template object itself; later ones are clones attached to
		// the same parent.
		GameObject rowObj = template.gameObject;
		foreach (PurchaseItemDefinition pi in availablePurchases)
		{
			// add duplicates entries
			if (rowCount > 0)
			{
				rowObj = Instantiate(template.gameObject);
			}
			GameObjectUtilities.AttachToParent(rowObj, template.gameObject.transform.parent);

			// position each row
			MathUtilities.SetLocalPosition(rowObj.transform, 0f, -0.5f*size.y + (availablePurchases.Count - rowCount - 0.5f)*rowHeight, float.NaN);
			rowObj.name = "Row " + pi.Name;

			// create row object
			BuyGoldRow row = new BuyGoldRow(this, rowObj.transform);

			// get gold image
			Texture goldTexture = rowCount < GoldImages.Length ? GoldImages[rowCount] : null;

			// plug in the rest of the row
			row.SetValues(pi, goldTexture, minGoldPerDollar);

			rowCount++;
		}

		// size variable components
		MathUtilities.SetLocalScale(border.transform, size.x + 8f, size.y + 8f, float.NaN);
		MathUtilities.SetLocalScale(bodyBackground.transform, size.x, size.y, float.NaN);

		// position variable components
		MathUtilities.SetLocalPosition(header.transform, 0f, 0.5f*size.y - headerOffsetY, float.NaN);
		MathUtilities.SetLocalPosition(headerField.transform, float.NaN, 0.5f*size.y - headerFieldOffsetY, float.NaN);
		MathUtilities.SetLocalPosition(closeButton.transform, 0.5f*size.x, 0.5f*size.y, float.NaN);
		if (tile != null)
		{
			MathUtilities.SetLocalPosition(tile.transform, float.NaN, 0.5f*size.y - tileOffsetY, float.NaN);
		}
	}
	#endregion
}
