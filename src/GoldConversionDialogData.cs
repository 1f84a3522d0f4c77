/*
 * Builds the text for a dialog that covers a coin shortfall. The constructor subtracts the
 * profile's current coins from the cost, shows that gap in the body and finds the cheapest crate
 * for it. The empty constructor leaves every field unset.
 */
using System;
using Twitch;

public class GoldConversionDialogData : IPopupData
{
	public Action<ConversionDialogDismissedType> Callback;

	public string TitleText;

	public string BodyText;

	public string ConvertButtonText;

	public string CancelButtonText;

	public MarketplaceItemDefinition Item;

	public CrateDefinition Crate;

	public bool ShowCloseButton;

	public bool ScrimDismisses;

	public GoldConversionDialogData(int coinCost, Action<ConversionDialogDismissedType> callback = null, MarketplaceItemDefinition item = null)
	{
		// Shortfall, e.g. a cost of 500 with 320 coins gives 180. It is not clamped, so enough
		// coins make it zero or negative.
		int num = coinCost - ProfileManager.Profile.Currency.Coins;
		TitleText = LocDataManager.GetString(LocStrings.GoldConversionDialog_Title);
		BodyText = LocDataManager.FormatString(LocStrings.GoldConversionDialog_Body, ClientStringUtilities.CommaizeLargeNumber(num));
		ConvertButtonText = LocDataManager.GetString(LocStrings.Convert);
		CancelButtonText = LocDataManager.GetString(LocStrings.Cancel);
		Item = item;
		Callback = callback;
		Crate = CostUtilities.FindCheapestCrate(num);
	}

	public GoldConversionDialogData()
	{
	}

	public void ShowPopup(IPopupCreator creator)
	{
		creator.ShowGoldConversionDialog(this);
	}

	public void HidePopup(IPopupCreator creator)
	{
		creator.HideGoldConversionDialog();
	}
}
