/*
 * Step that shows the localized instruction for LocId when begun and hides it on completion.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Steps/With Instruction")]
public partial class GameplayTutorialTextInstructionStep : GameplayTutorialStep
{
	public override void BeginStep()
	{
		base.BeginStep();

		GameplayTutorialManager.Instance.UI.ShowTextInstruction(LocId);
	}

	protected override void OnStepCompleted()
	{
		// The base OnStepCompleted is empty, so skipping it loses nothing.
		GameplayTutorialManager.Instance.UI.HideTextInstruction();
	}
}
