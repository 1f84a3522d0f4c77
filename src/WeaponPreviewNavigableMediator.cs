/*
 * Connects four preview signals to the view's WeaponPreview. Initialize runs first because the
 * clear listener is taken from view.WeaponPreview, which exists only after that call.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Twitch;

public partial class WeaponPreviewNavigableMediator : Mediator
{
	public override void OnRegister()
	{
		view.Initialize();
		WeaponPreviewSubscribeSignal.AddListener(Subscribe);
		WeaponPreviewHighlightPartSignal.AddListener(HighlightPart);
		WeaponPreviewModPreviewSignal.AddListener(PreviewMod);
		WeaponPreviewClearPreviewSignal.AddListener(view.WeaponPreview.RemovePreviews);
	}

	public override void OnRemove()
	{
		WeaponPreviewSubscribeSignal.RemoveListener(Subscribe);
		WeaponPreviewHighlightPartSignal.RemoveListener(HighlightPart);
		WeaponPreviewModPreviewSignal.RemoveListener(PreviewMod);
		WeaponPreviewClearPreviewSignal.RemoveListener(view.WeaponPreview.RemovePreviews);
	}

	private void Subscribe(WeaponDefinition weaponDef)
	{
		// A null weapon is ignored, so the preview keeps its current weapon.
		if (weaponDef != null)
		{
			view.WeaponPreview.SetWeapon(weaponDef);
		}
	}

	private void HighlightPart(WeaponModCategory cat)
	{
		view.WeaponPreview.SetHighlightedPart(cat);
	}

	private void PreviewMod(ModVo vo)
	{
		// The mod is looked up on its weapon's definition; an id that is not among that weapon's
		// mods previews nothing.
		WeaponDefinition weaponDef = GlobalGameData.Data.GetWeaponByID(vo.WeaponId);
		WeaponModDefinition modDef = null;
		if (weaponDef.Mods.TryGetValue(vo.ModId, out modDef))
			view.WeaponPreview.PreviewMod(modDef);
	}
}
