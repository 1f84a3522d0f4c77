using UnityEngine;
using IxroNix;

public partial class PreviewModTile
{
	/// <summary>
	/// A UISprite here, whereas ModTile.ActiveBackground is a GameObject.
	/// </summary>
	public UISprite ActiveBackground;
	public UITexture BackgroundImage;
	public UITexture OverlayImage;
}
