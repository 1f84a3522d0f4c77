using System;

public partial class SettingsPanelCheckboxRowData
{
	public UI_SettingsPanelCheckboxRow CheckboxRow;
}
