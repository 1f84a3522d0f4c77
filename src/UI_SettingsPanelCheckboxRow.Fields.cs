using UnityEngine;

public partial class UI_SettingsPanelCheckboxRow
{
	/// <summary>
	/// Holds the row's data alongside the widget references below; Checkbox and ValueField are
	/// assigned separately.
	/// </summary>
	public SettingsPanelCheckboxRowData CheckBoxData;
	public float ValueWidth;
	public UICheckbox Checkbox;
	public UITextField ValueField;
	public Color ValueStartColor;
	public Color ValueChangedColor;
}
