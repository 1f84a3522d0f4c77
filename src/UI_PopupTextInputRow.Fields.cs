using System;
using UnityEngine;

public partial class UI_PopupTextInputRow
{
	public Color DefaultValueColor;
	public Color realValueColor;
	public UIWidget InputBackground;
	public GUIStyle inputStyle;
	public PopupTextInputRowData RowData;
	public string text;
}
