using System.Collections.Generic;
using Twitch.Client.Shared.Model.Popup;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Views;

public partial class PopupLayer
{
	public UI_BuyGoldDialog buyGoldDialog;
	public ChangeAccountNameDialog changeAccountNameDialog;
	public ErrorDialog errorDialog;
	public UI_GoldConversionDialog goldConversionDialog;
	/// <summary>
	/// Stack order: Peek and Pop give the latest popup, and both throw on an empty stack.
	/// </summary>
	public Stack<IPopup> PopupStack;
	public RepairDurabilityDialog repairDialog;
	public SaleDialog saleDialog;
	public UI_SettingsPanel settingsPanel;
	public SimpleDialog simpleDialog;
	public UITutorialDialog tutorialDialog;
	public UI_XpConversionDialog xpConversionDialog;
}
