using UnityEngine;

public partial class UI_SettingsPanelTitleRow
{
	/// <summary>
	/// SubLabelField is the only field this part of the class declares.
	/// </summary>
	public UITextField SubLabelField;
}
