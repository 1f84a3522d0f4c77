/*
 * Sizes a scope texture to fill the UI height, with a side panel on each side covering any width
 * the scaled texture leaves bare. The three overlays show only while this component is enabled and
 * a texture is set. Size is checked every frame but recomputed only when the UI size differs from
 * lastWindowSize.
 */
using UnityEngine;

public partial class WeaponScopeOverlay : Navigable
{
	private void Update()
	{
		UpdateSizeAndPosition();
	}

	private void OnEnable()
	{
		UpdateEnabled();
		UpdateSizeAndPosition();
	}

	private void OnDisable()
	{
		UpdateEnabled();
	}

	private void UpdateEnabled()
	{
		scopeOverlay.enabled = (scopeTexture != null && base.enabled);
		scopeOverlayRight.enabled = scopeOverlay.enabled;
		scopeOverlayLeft.enabled = scopeOverlay.enabled;
	}

	public void SetScopeTexture(Texture tex)
	{
		scopeTexture = tex;
		scopeOverlay.mainTexture = scopeTexture;
		scopeOverlayRight.mainTexture = scopeTexture;
		scopeOverlayLeft.mainTexture = scopeTexture;
		// Clearing the cached size forces the next resize to run even if the window did not
		// change.
		lastWindowSize = Vector2.zero;
		UpdateEnabled();
		UpdateSizeAndPosition();
	}

	private void UpdateSizeAndPosition()
	{
		float height = (float)UIRoot.height + 2;
		float width = (float)UIRoot.width + 2;
		if (!base.enabled || scopeTexture == null || (lastWindowSize.x == width && lastWindowSize.y == height))
		{
			return;
		}
		lastWindowSize = new Vector2(width, height);
		// Example: a UI height of 1078 gives height 1080; a 1024x512 texture then gives scale
		// 2.109375 and scaledWidth 2160.
		float scale = height / (float)scopeTexture.height;
		float scaledWidth = ((float)scopeTexture.width) * scale;
		MathUtilities.SetLocalScale(scopeOverlay.transform, scaledWidth, height, float.NaN);
		// The side panels show only when the scaled texture is narrower than the UI. Each panel
		// sits half the scaled width from the center and is stretched to ten times that width.
		scopeOverlayLeft.enabled = scopeTexture.width * scale < width;
		scopeOverlayRight.enabled = scopeOverlayLeft.enabled;
		MathUtilities.SetLocalPosition(scopeOverlayRight.transform, 0.5f * scaledWidth, float.NaN, float.NaN);
		MathUtilities.SetLocalScale(scopeOverlayRight.transform, 10f * scaledWidth, height, float.NaN);
		MathUtilities.SetLocalPosition(scopeOverlayLeft.transform, -0.5f * scaledWidth, float.NaN, float.NaN);
		MathUtilities.SetLocalScale(scopeOverlayLeft.transform, 10f * scaledWidth, height, float.NaN);
	}
}
