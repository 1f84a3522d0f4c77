/*
 * Base tutorial step. BeginStep starts its triggers, runs the pre-step events and enables the
 * step. Triggers then report through Trigger. Once every trigger has reported completed,
 * StepCompleted disables the step, runs the post-step events and OnStepCompleted, and hands
 * control back to the manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("U4ia/Tutorial/Steps/Default")]
public partial class GameplayTutorialStep : MonoBehaviour
{
	public bool BlockMouseInput { get; protected set; }

	void Start()
	{
		// Wait for the begin step call.
		enabled = false;
	}

	public virtual void BeginStep()
	{
		// Start all triggers.
		List<GameplayTutorialTrigger> actualTriggers = new List<GameplayTutorialTrigger>();
		// Null entries are dropped, so the completion count is compared only against real
		// triggers.
		for (int s = Triggers.Length - 1; s >= 0; --s)
		{
			if (Triggers[s] != null)
			{
				Triggers[s].Init(this);
				actualTriggers.Add(Triggers[s]);
			}
		}

		Triggers = actualTriggers.ToArray();

		foreach (GameplayTutorialEvent evt in PreStepEvents)
		{
			if (evt != null)
				evt.Trigger(this);
		}

		enabled = true;
	}

	public void Trigger(GameplayTutorialTrigger trigger, bool completed)
	{
		// Reports that arrive before BeginStep or after completion are ignored.
		if (!this.enabled)
			return;

		if (completed)
		{
			if (completedTriggers.Contains(trigger))
				Debug.LogWarning("Warning: The trigger: " + trigger + " has 'completed' twice!");
			else
				completedTriggers.Add(trigger);
		}

		OnTrigger(trigger);

		if (completedTriggers.Count == Triggers.Length)
			StepCompleted();
	}

	public void StepCompleted()
	{
		enabled = false;

		foreach (GameplayTutorialEvent evt in PostStepEvents)
		{
			if (evt != null)
				evt.Trigger(this);
		}

		// Call to populate any derivatives.
		OnStepCompleted();

		GameplayTutorialManager.Instance.StepCompleted(this);
	}

	protected virtual void OnStepCompleted()
	{
	}

	protected virtual void OnTrigger(GameplayTutorialTrigger trigger)
	{
	}
}
