/*
 * Key-instruction step that shows the targets display while active and sets its hit count to the
 * number of triggers completed so far.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Steps/Targets Instruction")]
public class GameplayTutorialTargetsStep : GameplayTutorialKeyInstructionStep
{
	public override void BeginStep()
	{
		base.BeginStep();

		GameplayTutorialManager.Instance.UI.SetTargetsVisibility(true);
	}

	protected override void OnTrigger(GameplayTutorialTrigger trigger)
	{
		// Base Trigger records the completion before calling OnTrigger, so the first completed hit
		// already shows as 1.
		int targetsHit = completedTriggers.Count;
		GameplayTutorialManager.Instance.UI.SetTargesHit(targetsHit);
	}

	protected override void OnStepCompleted()
	{
		base.OnStepCompleted();

		GameplayTutorialManager.Instance.UI.SetTargetsVisibility(false);
	}
}
