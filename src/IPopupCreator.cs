using Twitch.Client.Model.MainMenu;
using Twitch.Client.Shared.Model.Popup;

public interface IPopupCreator
{
	/// <summary>
	/// Every dialog kind has a Show/Hide pair, and a new kind needs both in every creator.
	/// </summary>
	void ShowSimpleDialog(SimpleDialogData data);
	void HideSimpleDialog();
	void ShowErrorDialog(ErrorDialogData data);
	void HideErrorDialog();
	void ShowSaleDialog(SaleDialogData data);
	void HideSaleDialog();
	void ShowBuyGoldDialog(BuyGoldDialogData data);
	void HideBuyGoldDialog();
	void ShowGoldConversionDialog(GoldConversionDialogData data);
	void HideGoldConversionDialog();
	void ShowXpConversionDialog(XpConversionDialogData data);
	void HideXpConversionDialog();
	void ShowRepairDurabilityDialog(RepairDurabilityDialogData data);
	void HideRepairDurabilityDialog();
	void ShowChangeAccountNameDialog(ChangeAccountNameDialogData data);
	void HideChangeAccountNameDialog();
	void ShowTutorialDialog(UITutorialDialogData data);
	void HideTutorialDialog();
}
