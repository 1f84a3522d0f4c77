using UnityEngine;

/// <summary>
/// Sliced sprite that reports its type as tiled.
/// </summary>
[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	public UITiledSprite()
	{
	}

	/// <summary>
	/// Always reports Tiled; everything else comes from UISlicedSprite.
	/// </summary>
	public override Type type
	{
		get { return UISprite.Type.Tiled; }
	}
}
