/*
 * Sale popup with a downloaded image, body text and shop and close buttons. Every answer reports
 * true (shop, Accept) or false (close, scrim, Decline) to the data's callback, then dispatches a
 * hide request. Hiding destroys the object.
 */
using Twitch.Client.Shared.Views;
using UnityEngine;

public partial class SaleDialog : BasePopup
{
	protected override void Awake()
	{
		base.Awake();

		UIEventListener.Get(ShopButton).onClick += OnShopClicked;
		UIEventListener.Get(CloseButton).onClick += OnCloseClicked;

		UIEventListener.Get(Scrim).onClick += OnCloseClicked;
	}

	public override void Accept()
	{
		base.Accept();
		OnShopClicked();
	}

	public override void Decline()
	{
		base.Decline();
		OnCloseClicked();
	}

	protected void OnShopClicked(GameObject go = null)
	{
		data.Callback(true);
		PopupSignal.Dispatch(data, false);
	}

	protected void OnCloseClicked(GameObject go = null)
	{
		data.Callback(false);
		PopupSignal.Dispatch(data, false);
	}

	public override void Hide()
	{
		base.Hide();
		Destroy(gameObject);
	}

	public override void UpdateData(IPopupData newData)
	{
		data = (SaleDialogData) newData;

		Image.enabled = false;
		Image.mainTexture = null;

		// The image stays disabled and empty until the download callback fills it, so an earlier
		// texture never shows.
		WebTextureManager.GetLocaleSpecificWebTexture(data.ImageUrl, TextureFormat.ARGB32, null, OnImageDownloaded);

		BodyField.text = data.BodyText;

		ShopButton.SetText(data.ShopButtonText, true);
		CloseButton.SetText(data.CloseButtonText, true);
	}

	protected void OnImageDownloaded(WebTexture tex)
	{
		// Unity's overloaded null check is false for a destroyed object, so a download that
		// finishes after Hide is dropped.
		if (this != null && Image != null)
		{
			Image.enabled = true;
			Image.mainTexture = tex.Image;
		}
	}
}
