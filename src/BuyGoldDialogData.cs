/*
 * Carries a marketplace item and a dismissal callback for the buy-gold dialog, and hands itself to
 * the popup creator.
 */
using System;
using Twitch;

public class BuyGoldDialogData : IPopupData
{
	public Action<BuyGoldDialogDismissedType> Callback;

	public MarketplaceItemDefinition Item;

	public bool ScrimDismisses = true;

	public void ShowPopup(IPopupCreator creator)
	{
		creator.ShowBuyGoldDialog(this);
	}

	public void HidePopup(IPopupCreator creator)
	{
		creator.HideBuyGoldDialog();
	}
}
