using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Twitch;

public partial class WeaponPreviewNavigableMediator
{
	/// <summary>
	/// All five properties are set by injection, not by the inspector.
	/// </summary>
	[Inject]
	public WeaponPreviewNavigable view { get; set; }
	[Inject]
	public WeaponPreviewSubscribeSignal WeaponPreviewSubscribeSignal { get; set; }
	[Inject]
	public WeaponPreviewHighlightPartSignal WeaponPreviewHighlightPartSignal { get; set; }
	[Inject]
	public WeaponPreviewModPreviewSignal WeaponPreviewModPreviewSignal { get; set; }
	[Inject]
	public WeaponPreviewClearPreviewSignal WeaponPreviewClearPreviewSignal { get; set; }
}
