using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Twitch;

public partial class WeaponPreviewNavigableMediator
{
	[Inject]
	public WeaponPreviewNavigable view { get; set; }
}
