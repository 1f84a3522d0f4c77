using UnityEngine;
using System.Linq;

public partial class UI_FullScreenTexture
{
	public Rect cachedPixelInsets;
	public bool MaintainAspectRatio;
	/// <summary>
	/// (0,0) until set, so a float aspect ratio taken from a zero side gives Infinity or NaN.
	/// </summary>
	public Vector2 originalTextureSize;
	public GUITexture texture;
}
