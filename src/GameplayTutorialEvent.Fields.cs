using UnityEngine;

public partial class GameplayTutorialEvent
{
	/// <summary>
	/// triggerAt is not computed from DelayAfterTrigger anywhere in this file.
	/// </summary>
	public float DelayAfterTrigger;
	public GameplayTutorialStep step;
	public GameplayTutorialTrigger trigger;
	public float triggerAt;
}
