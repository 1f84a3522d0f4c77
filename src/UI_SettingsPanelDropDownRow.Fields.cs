using UnityEngine;

public partial class UI_SettingsPanelDropDownRow
{
	/// <summary>
	/// DropDownData and the DropDown widget are independent references; the widget does not hold
	/// this data.
	/// </summary>
	public SettingsPanelDropDownRowData DropDownData;
	public UI_DropDown DropDown;
}
