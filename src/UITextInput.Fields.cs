using UnityEngine;
using System;
using strange.extensions.signal.impl;

public partial class UITextInput
{
	public Twitch.LocStrings DefaultLocString;
	public Color DefaultColor;
	public UIWidget InputBackground;
	public UISlicedSprite InputStroke;
	public UISlicedSprite InputStroke2Px;
	public UITextField LabelField;
	public UITextField PromptField;
	public int MaxChars;
	public GUIStyle inputStyle;
	public bool preventBindKeyText;
	public bool resetCursorToEnd;
	public string text;
	public bool waitingForNoKey;
	/// <summary>
	/// Signals are created at construction so listeners can attach without null checks. Replacing a
	/// signal drops the listeners held by the old instance.
	/// </summary>
	public Signal<bool> FocusChangedSignal = new Signal<bool>();
	public Signal OnUpArrowSignal = new Signal();
	public Signal OnDownArrowSignal = new Signal();
	public Signal<string> OnRawChatInputSignal = new Signal<string>();
}
