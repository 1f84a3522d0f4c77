using UnityEngine;
using IxroNix;
using Twitch;

public partial class TooltipLayerMediator
{
	/// <summary>
	/// A plain field, so it is set in the inspector. The two members below come from injection.
	/// </summary>
	public float ScreenPadding;
	[Inject]
	public TooltipSignal TooltipSignal { get; set; }
	[Inject]
	public TooltipLayer view { get; set; }
}
