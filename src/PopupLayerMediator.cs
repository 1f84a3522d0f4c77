/*
 * Routes popup requests between popup data objects and the view's popup instances. Each request on
 * PopupSignal goes back to its data object with this mediator as the IPopupCreator, and the data
 * object picks the matching Show or Hide method. Showing a popup pushes it onto the view's stack
 * and subscribes to that popup's own signal, so the popup can ask to be hidden along the same
 * path.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public partial class PopupLayerMediator : Mediator, IPopupCreator
{
	public override void OnRegister()
	{
		base.OnRegister();
		// Requests reach this mediator only while it is registered, and veryNiceInstance holds the
		// most recently registered instance.
		PopupSignal.AddListener(HandlePopup);
		veryNiceInstance = this;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		PopupSignal.RemoveListener(HandlePopup);
	}

	public void ClearAllPopups()
	{
		// Pop already removes each entry, so RemoveLastPopup is not called here. Only BasePopup
		// entries have a PopupSignal to unsubscribe from.
		while (view.PopupStack.Count > 0)
		{
			IPopup popup = view.PopupStack.Pop();
			if (popup is BasePopup)
			{
				((BasePopup) popup).PopupSignal.RemoveListener(HandlePopup);
			}

			popup.Hide();
		}
	}

	private void HandlePopup(IPopupData data, bool toShow)
	{
		// Double dispatch: the data object's type, not this method, chooses the concrete Show or
		// Hide call on this creator.
		if (toShow)
		{
			data.ShowPopup(this);
		}
		else
		{
			data.HidePopup(this);
		}
	}

	private void ShowPopup(BasePopup popup, IPopupData data)
	{
		popup.Show();
		view.AddPopupToStack(popup);
		// With this listener, the popup's own buttons can dispatch (data, false) and close it
		// through HandlePopup. UpdateData runs last, after the popup is shown and on the stack.
		popup.PopupSignal.AddListener(HandlePopup);
		popup.UpdateData(data);
	}

	private void HidePopup(BasePopup popup)
	{
		popup.Hide();
		// Undoes ShowPopup's steps, so later dispatches from this popup are no longer routed here.
		view.RemoveLastPopup();
		popup.PopupSignal.RemoveListener(HandlePopup);
	}

	public void ShowSimpleDialog(SimpleDialogData data) { ShowPopup(view.SimpleDialog, data); }
	public void ShowChangeAccountNameDialog(ChangeAccountNameDialogData data) { ShowPopup(view.ChangeAccountNameDialog, data); }
	public void ShowXpConversionDialog(XpConversionDialogData data) { ShowPopup(view.XPConversionDialog, data); }
	public void ShowGoldConversionDialog(GoldConversionDialogData data) { ShowPopup(view.GoldConversionDialog, data); }
	public void ShowTutorialDialog(UITutorialDialogData data) { ShowPopup(view.TutorialDialog, data); }

	public void ShowBuyGoldDialog(BuyGoldDialogData data)
	{
		// When the setting is off, nothing is shown, pushed or subscribed, and the data is
		// ignored.
		if (Twitch.GlobalGameData.Data.GameSettings.AllowBuyGold)
		{
			ShowPopup(view.BuyGoldDialog, data);
		}
	}

	public void ShowSaleDialog(SaleDialogData data) { ShowPopup(view.SaleDialog, data); }

	public void ShowRepairDurabilityDialog(Twitch.Client.Model.MainMenu.RepairDurabilityDialogData data) { ShowPopup(view.RepairDialog, data); }

	public void ShowErrorDialog(Twitch.Client.Shared.Model.Popup.ErrorDialogData data) { ShowPopup(view.ErrorDialog, data); }

	public void HideSimpleDialog() { HidePopup(view.SimpleDialog); }
	public void HideChangeAccountNameDialog() { HidePopup(view.ChangeAccountNameDialog); }
	public void HideBuyGoldDialog() { HidePopup(view.BuyGoldDialog); }
	public void HideXpConversionDialog() { HidePopup(view.XPConversionDialog); }
	public void HideGoldConversionDialog() { HidePopup(view.GoldConversionDialog); }
	public void HideTutorialDialog() { HidePopup(view.TutorialDialog); }
	public void HideSaleDialog() { HidePopup(view.SaleDialog); }
	public void HideRepairDurabilityDialog() { HidePopup(view.RepairDialog); }
	public void HideErrorDialog() { HidePopup(view.ErrorDialog); }
}
