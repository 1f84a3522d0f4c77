using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GameplayTutorialStep
{
	public List<GameplayTutorialEvent> PostStepEvents;
	public List<GameplayTutorialEvent> PreStepEvents;
	public bool SupressSuccessMessage;
	public GameplayTutorialTrigger[] Triggers;
	public GameplayTutorialStep NextStep;
	/// <summary>
	/// Each instance starts with its own empty list, and subclasses can reach it.
	/// </summary>
	protected List<GameplayTutorialTrigger> completedTriggers = new List<GameplayTutorialTrigger>();
}
