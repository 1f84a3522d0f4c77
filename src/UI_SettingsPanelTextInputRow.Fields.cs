using System;
using UnityEngine;

public partial class UI_SettingsPanelTextInputRow
{
	public UnityEngine.UI.Button Button;
	public Color DefaultValueColor;
	public UIWidget InputBackground;
	public GUIStyle inputStyle;
	public SettingsPanelTextInputRowData RowData;
	public string text;
}
