/*
 * Key-instruction step that shows the health display while it is active, pushes the player's
 * health to it each time a trigger fires, and hides it again on completion.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Steps/Deal Damage")]
public class GameplayTutorialDealDamageStep : GameplayTutorialKeyInstructionStep
{
	public override void BeginStep()
	{
		base.BeginStep();

		GameplayTutorialManager.Instance.UI.SetHealthVisibility(true);
	}

	protected override void OnTrigger(GameplayTutorialTrigger trigger)
	{
		// The cast throws if a trigger of any other type is attached to this step.
		GameplayTutorialHitPlayerTrigger hpTrigger = (GameplayTutorialHitPlayerTrigger)trigger;
		int health = hpTrigger.GetHealth();
		GameplayTutorialManager.Instance.UI.SetHealth(health);
	}

	protected override void OnStepCompleted()
	{
		base.OnStepCompleted();

		GameplayTutorialManager.Instance.UI.SetHealthVisibility(false);
	}
}
