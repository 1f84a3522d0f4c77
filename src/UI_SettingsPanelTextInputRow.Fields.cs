using System;
using UnityEngine;

public partial class UI_SettingsPanelTextInputRow
{
	/// <summary>
	/// inputStyle is an immediate-mode GUIStyle, unlike the other widget fields here.
	/// </summary>
	public UIButton Button;
	public Color DefaultValueColor;
	public Color realValueColor;
	public UIWidget InputBackground;
	public GUIStyle inputStyle;
	public SettingsPanelTextInputRowData RowData;
	public string text;
}
