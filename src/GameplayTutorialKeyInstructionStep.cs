/*
 * Text-instruction step that also shows the key instruction panel for InstructionType while active
 * and hides it on completion.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Steps/With Key Instruction")]
public partial class GameplayTutorialKeyInstructionStep : GameplayTutorialTextInstructionStep
{
	public override void BeginStep()
	{
		base.BeginStep();

		GameplayTutorialManager.Instance.UI.SetKeyInstructionVisibility(
			InstructionType, true);
	}

	protected override void OnStepCompleted()
	{
		// The base call hides the text instruction first.
		base.OnStepCompleted();

		GameplayTutorialManager.Instance.UI.SetKeyInstructionVisibility(
			InstructionType, false);
	}
}
