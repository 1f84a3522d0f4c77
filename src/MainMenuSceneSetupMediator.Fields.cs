using System.Collections.Generic;
using UnityEngine;
using IxroNix;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.Shared;

public partial class MainMenuSceneSetupMediator
{
	/// <summary>
	/// Last in, first out: Peek and Pop return the most recently pushed navigable, and both throw
	/// on an empty stack.
	/// </summary>
	public Stack<NavigableType> cameraStack;
	public RenderTexture mainCameraRender;
	/// <summary>
	/// Every [Inject] property needs a binding in the StrangeIoC context; an unbound type makes
	/// injection of this mediator fail.
	/// </summary>
	[Inject]
	public MainMenuSceneSetupView view { get; set; }
	[Inject]
	public AvatarPreviewEquipWeaponSignal AvatarPreviewEquipWeaponSignal { get; set; }
	[Inject]
	public AvatarPreviewPlayPwnSignal AvatarPreviewPlayPwnSignal { get; set; }
	[Inject]
	public AvatarPreviewEquipPartSignal AvatarPreviewEquipPartSignal { get; set; }
	[Inject]
	public AvatarPreviewHighlightPartSignal AvatarPreviewHighlightPartSignal { get; set; }
	[Inject]
	public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }
	[Inject]
	public WeaponPreviewSignal WeaponPreviewSignal { get; set; }
	[Inject]
	public WeaponPreviewHighlightPartSignal WeaponPreviewHighlightPartSignal { get; set; }
	[Inject]
	public WeaponPreviewModPreviewSignal WeaponPreviewModPreviewSignal { get; set; }
	[Inject]
	public WeaponPreviewClearPreviewSignal WeaponPreviewClearPreviewSignal { get; set; }
	[Inject]
	public SubscribeBackgroundSignal SubscribeBackgroundSignal { get; set; }
	[Inject]
	public MainMenuCameraSignal MainMenuCameraSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public BindAvatarToProfileSignal BindAvatarToProfileSignal { get; set; }
	[Inject]
	public RotatePreviewSignal RotatePreviewSignal { get; set; }
	[Inject]
	public RotatePreviewResetSignal RotatePreviewResetSignal { get; set; }
	[Inject]
	public UpdateAccountNameSignal UpdateAccountNameSignal { get; set; }
	/// <summary>
	/// Named popup, unlike the other signal properties here, which are named after their type.
	/// </summary>
	[Inject]
	public PopupSignal popup { get; set; }
}
