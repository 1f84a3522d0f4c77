using System;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class UI_LocaleSpecificImage
{
	public string ImageName;
	/// <summary>
	/// ARGB32 uses 4 bytes per pixel, so a 256x256 image takes 262,144 bytes.
	/// </summary>
	public TextureFormat ImageFormat = TextureFormat.ARGB32;
}
