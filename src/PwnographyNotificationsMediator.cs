/*
 * Sets up the screenshot prompt so that its text names the key bound to TakeScreenshot, and makes
 * the view start fully transparent.
 */
using Twitch;
using UI;
using UnityEngine;

public partial class PwnographyNotificationsMediator : GameSessionMediator
{
	#region mediator
	
	protected override Navigable GetView()
	{
		return view;
	}

	public override void OnRegister()
	{
		base.OnRegister();

		view.textField = new TextMeshField(view.textMesh.transform);
		view.textField.Text = LocDataManager.FormatString(LocStrings.STR_TAKESCREENSHOT, InputManager.GetPrettyKeyCodeName(KeyId.TakeScreenshot));

		// A value of -1 marks the background alpha as unset; the left background's alpha is
		// captured before SetAlpha runs.
		if (view.backgroundAlpha == -1.0f)
		{
			view.backgroundAlpha = view.backgroundLeft.alpha;
		}
		view.SetAlpha(0.0f);
	}

	#endregion

	
	#region clean up
	
	public override void OnRemove()
	{
		base.OnRemove();
	}

	#endregion
}
