using UnityEngine;

public partial class GameplayTutorialTrigger : MonoBehaviour
{
	private void Start()
	{
		// Triggers stay idle until StartEnabled is set or a step calls Init.
		enabled = StartEnabled;
	}

	public virtual void Init(GameplayTutorialStep step)
	{
		Step = step;
		enabled = true;
	}

	protected void Trigger(bool completed = true)
	{
		// Race conditions where this gets triggered after the step is completed.
		if (!this.enabled || Step == null)
			return;

		// The subclass hook runs first, so a completed trigger is disabled before the step is
		// told.
		OnTrigger(completed);

		foreach (GameplayTutorialEvent evt in TriggeredEvents)
			evt.Trigger(this);

		Step.Trigger(this, completed);
	}

	protected virtual void OnTrigger(bool completed = true)
	{
		if (completed)
		{
			// Once we have completed, disable!
			enabled = false;
		}
	}
}
