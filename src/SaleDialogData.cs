/*
 * Carries body text, button labels, an image URL and a bool callback for the sale dialog shown by
 * the popup creator.
 */
using System;

public class SaleDialogData : IPopupData
{
	public string BodyText;

	public string ShopButtonText;

	public string CloseButtonText;

	public string ImageUrl;

	public Action<bool> Callback;

	public void ShowPopup(IPopupCreator creator)
	{
		creator.ShowSaleDialog(this);
	}

	public void HidePopup(IPopupCreator creator)
	{
		creator.HideSaleDialog();
	}
}
