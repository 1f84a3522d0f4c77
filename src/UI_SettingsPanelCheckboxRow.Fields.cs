using UnityEngine;

public partial class UI_SettingsPanelCheckboxRow
{
	public SettingsPanelCheckboxRowData CheckBoxData;
	public float ValueWidth;
}
