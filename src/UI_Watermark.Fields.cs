using Twitch;
using UnityEngine;

public partial class UI_Watermark
{
	/// <summary>
	/// isVisible is a plain field, separate from the GameObject's active state.
	/// </summary>
	public GUITexture background;
	public bool isVisible;
}
