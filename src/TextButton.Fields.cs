using UnityEngine;
using System;

public partial class TextButton
{
	public string Action;
	public Texture Default;
	public Texture MouseOver;
	public Texture Clicked;
	public string buttonText;
	public bool disabled;
	public bool isHovered;
	public bool isPressed;
	/// <summary>
	/// These are legacy GUIText and GUITexture components, not NGUI widgets.
	/// </summary>
	public GUIText myGuiText;
	public GUITexture myGuiTexture;
}
