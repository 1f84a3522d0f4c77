using strange.extensions.mediation.impl;
using UnityEngine;

public partial class PopupLayerMediator
{
	/// <summary>
	/// Static, so a single reference is shared by all PopupLayerMediator objects.
	/// </summary>
	public static PopupLayerMediator veryNiceInstance;
	[Inject]
	public PopupLayer view { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
}
