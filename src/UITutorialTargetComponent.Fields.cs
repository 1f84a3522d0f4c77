using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public partial class UITutorialTargetComponent
{
	/// <summary>
	/// Only this signal is injected, and the other fields are set directly. ArrowDirection defaults
	/// to NONE.
	/// </summary>
	[Inject]
	public UITutorialRegisterTargetSignal TutorialRegisterTargetSignal { get; set; }
	public UITutorialArrowDirection ArrowDirection;
	public GameObject ArrowTarget;
	public Twitch.LocStrings ArrowText;
	public UIWidget ArrowWidgetContainer;
	public GameObject Container;
	public GameObject HighlightObject;
	public bool IsStepClickTarget;
	public bool ShowArrow;
	public UITutorialStep TutorialStep;
}
