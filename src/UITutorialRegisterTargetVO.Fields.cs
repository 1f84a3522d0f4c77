using Twitch;
using UnityEngine;

public partial class UITutorialRegisterTargetVO
{
	/// <summary>
	/// Carries the same four target references, under the same names, as UITutorialTargetComponent.
	/// </summary>
	public GameObject ArrowTarget;
	public UIWidget ArrowWidgetContainer;
	public GameObject Container;
	public GameObject HighlightObject;
}
