using UnityEngine;
using System.Collections;
using IxroNix;
using strange.extensions.signal.impl;

public partial class TooltipTargetComponent
{
	public float DelayInSeconds;
	public bool Hovered;
	public ITooltipTarget target;
	public bool TooltipShowing;
	public UIWidget TooltipTarget;
}
