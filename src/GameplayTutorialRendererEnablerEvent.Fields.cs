using UnityEngine;

public partial class GameplayTutorialRendererEnablerEvent
{
	/// <summary>
	/// These are two independent flags, both false by default.
	/// </summary>
	public bool EnableOnTrigger;
	public bool StartEnabled;
}
