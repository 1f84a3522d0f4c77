using UnityEngine;
using System;

public partial class UITextInput
{
	public Twitch.LocStrings DefaultLocString;
	public UIWidget InputBackground;
	public GUIStyle inputStyle;
	public bool preventBindKeyText;
	public bool resetCursorToEnd;
	public string text;
	public bool waitingForNoKey;
}
