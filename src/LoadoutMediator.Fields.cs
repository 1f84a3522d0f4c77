using strange.extensions.mediation.impl;
using System;
using Twitch;
using UnityEngine;

public partial class LoadoutMediator
{
	/// <summary>
	/// Private and not injected, unlike the members below; null until set.
	/// </summary>
	private LoadoutButton currentBtn;
	[Inject]
	public Loadout view { get; set; }
	[Inject]
	public ShowLoadoutBodyPartsSignal ShowLoadoutBodyPartsSignal { get; set; }
	[Inject]
	public ShowLoadoutWeaponsSignal ShowLoadoutWeaponsSignal { get; set; }
	[Inject]
	public ShowLoadoutPwnsSignal ShowLoadoutPwnsSignal { get; set; }
	[Inject]
	public AvatarPreviewHighlightPartSignal AvatarPreviewHighlightPartSignal { get; set; }
	[Inject]
	public HideItemDetailsSignal HideItemDetailsSignal { get; set; }
}
