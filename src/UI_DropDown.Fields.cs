using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_DropDown
{
	public UIButton Button;
	public UIButton OptionTemplate;
	public UIPanel OptionsPanel;
	public List<UIButton> optionButtons = new List<UIButton>();
	/// <summary>
	/// A field rather than an event, so any holder can invoke it or replace all handlers with =.
	/// </summary>
	public Action<UI_DropDown> OnChanged;
	public float easeDuration;
	public float itemHeight;
	public bool isOpened;
	public string[] Options;
	public int SelectedIndex;
	public float startedEasingAt;
}
