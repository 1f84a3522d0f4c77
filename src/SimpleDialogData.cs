/*
 * Holds title, body, button labels, width and dismissal options for a simple dialog. ShowPopup
 * passes this object to the creator, and the callback takes the dismissal type.
 */
using System;

public class SimpleDialogData : IPopupData
{
	public Action<SimpleDialogDismissedType> Callback;

	public string TitleText;

	public string BodyText;

	public string OkButtonText = string.Empty;

	public string CancelButtonText;

	public float Width = 600f;

	public bool ShowCloseButton;

	public bool ScrimDismisses;

	public void ShowPopup(IPopupCreator creator)
	{
		creator.ShowSimpleDialog(this);
	}

	public void HidePopup(IPopupCreator creator)
	{
		creator.HideSimpleDialog();
	}
}
