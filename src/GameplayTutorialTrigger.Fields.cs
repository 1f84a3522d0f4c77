using UnityEngine;

public partial class GameplayTutorialTrigger
{
	public bool StartEnabled;
	public GameplayTutorialStep Step;
	/// <summary>
	/// This list has no initializer, so code that creates the class directly sees null until the
	/// list is assigned.
	/// </summary>
	public System.Collections.Generic.List<GameplayTutorialEvent> TriggeredEvents;
}
