/*
 * Holds title, body, button labels, a 600 default width and close options for the
 * change-account-name dialog. ShowPopup passes this object to the creator, and the callback takes
 * the dismissal type.
 */
using System;

public class ChangeAccountNameDialogData : IPopupData
{
	public Action<ChangeAccountNameDialogDismissedType> Callback;

	public string TitleText;

	public string BodyText;

	public string OkButtonText = string.Empty;

	public string CancelButtonText;

	public float Width = 600f;

	public bool ShowCloseButton;

	public bool ScrimDismisses;

	public void ShowPopup(IPopupCreator creator)
	{
		creator.ShowChangeAccountNameDialog(this);
	}

	public void HidePopup(IPopupCreator creator)
	{
		creator.HideChangeAccountNameDialog();
	}
}
