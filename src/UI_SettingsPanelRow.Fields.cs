using System;
using UnityEngine;

public partial class UI_SettingsPanelRow
{
	/// <summary>
	/// Data is the plain row data; LabelField is the widget that shows the label.
	/// </summary>
	public SettingsPanelRowData Data;
	public UITextField LabelField;
}
