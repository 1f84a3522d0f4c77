using UnityEngine;

public partial class UI_SettingsPanelButtonRow
{
	/// <summary>
	/// Button is a separate component reference from ButtonData, so both must be assigned
	/// independently.
	/// </summary>
	public UIButton Button;
	public SettingsPanelButtonRowData ButtonData;
}
