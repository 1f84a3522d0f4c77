/*
 * Dialog step that blocks mouse input and, when begun, opens a localized popup through the manager
 * whose button continues the tutorial.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Steps/Dialog")]
public partial class GameplayTutorialDialogStep : GameplayTutorialStep
{
	private void Awake()
	{
		// Set in Awake so it already holds when the manager reads IsBlockingMouseInput.
		BlockMouseInput = true;
	}

	public override void BeginStep()
	{
		base.BeginStep();

		// Pass this down to the game session UI.
		UITutorialDialogData data = new UITutorialDialogData();

		data.TitleText = LocDataManager.GetString(DialogTitleLocId);
		data.BodyText = LocDataManager.GetString(DialogBodyLocId);
		data.OkButtonText = LocDataManager.GetString(DialogButtonLocId);
		// The dialog's button completes the step through this callback.
		data.ContinueTutorialCallback = delegate () { StepCompleted(); };

		GameplayTutorialManager.Instance.OpenDialog(data);
	}
}
