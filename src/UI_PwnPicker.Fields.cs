using Twitch;
using Twitch.DataContracts.Profile;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_PwnPicker
{
	public Texture background;
	public Font font;
	/// <summary>
	/// Created empty. The default string comparer is ordinal and case-sensitive, so ids must match
	/// exactly.
	/// </summary>
	public Dictionary<string, WebTexture> pwnIconsByID = new Dictionary<string, WebTexture>();
	public float circlePickerRadius;
	public Texture hoverBorder;
	public bool IsVisible;
	public GUIStyle labelStyle;
	public Texture2D loadingImage;
	public Texture selectedBorder;
	public string text;
	public Texture unassignedImage;
}
