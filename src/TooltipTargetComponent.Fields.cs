using UnityEngine;
using System.Collections;
using IxroNix;
using strange.extensions.signal.impl;

public partial class TooltipTargetComponent
{
	[Inject]
	public TooltipSignal ToolTipSignal { get; set; }
	public LinkableTooltipData LinkableTooltipData;
	public ITooltipData data;
	/// <summary>
	/// In seconds: 0.5 means half a second.
	/// </summary>
	public float DelayInSeconds;
	public bool Hovered;
	public ITooltipTarget target;
	public bool TooltipShowing;
	public UIWidget TooltipTarget;
}
