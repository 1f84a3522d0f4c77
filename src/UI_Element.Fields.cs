using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public partial class UI_Element
{
	public int alpha;
	public float Alpha; // also: int=3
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
	public float lastClickTime; // also: int=4
	public int startingLayer;
	public float X;
	public float Y;
}
