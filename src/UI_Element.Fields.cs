using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public partial class UI_Element
{
	/// <summary>
	/// BOTTOM_LEFT is 0 and therefore the default anchor.
	/// </summary>
	public enum AnchorCorner { BOTTOM_LEFT, TOP_LEFT, BOTTOM_RIGHT, TOP_RIGHT, MIDDLE_CENTER, TOP_CENTER, BOTTOM_CENTER }

	/// <summary>
	/// These strings must match Unity's built-in layer names exactly, because LayerMask.NameToLayer
	/// returns -1 for an unknown name.
	/// </summary>
	public const string DEFAULT_LAYER_NAME = "Default";
	public const string IGNORE_RAYCAST_LAYER_NAME = "Ignore Raycast";
	public AnchorCorner Anchor;
	public bool EDITOR_startVisible;
	public float alpha;
	/// <summary>
	/// alpha and Alpha are separate fields because C# is case-sensitive, so writing one never
	/// changes the other. The same holds for isInteractive and IsInteractive.
	/// </summary>
	public float Alpha;
	public Vector3 cachePixelPosition;
	public Vector3 cacheScreenPosition;
	public List<UI_Element> children;
	public bool DirtyAlpha;
	public bool DirtyInteractivity;
	public bool DirtyPosition;
	public bool disableDoubleClicks;
	public float DOUBLE_CLICK_SECONDS;
	public bool EDITOR_IsVisible;
	public bool isInteractive;
	public bool IsInteractive;
	public bool isMousedOvered;
	public bool isVisible;
	public float lastClickTime;
	public int startingLayer;
	public float X;
	public float Y;
}
