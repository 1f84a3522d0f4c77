using UnityEngine;

public partial class TooltipBase
{
	public UIWidget BoundsWidget;
	public UIAnchor Anchor;
}
