using IxroNix;
using UnityEngine;

/// <summary>
/// The HUD's scope image, shown while zoomed when the weapon allows a scope.
/// </summary>
public class ScopeOverlay : UIGenericPanel
{
	public bool AllowScope = true;
	public UITexture scopeTexture;

	public void SetTexture(Texture2D tex)
	{
		if (scopeTexture != null)
		{
			scopeTexture.mainTexture = tex;
		}
	}
}
