using UnityEngine;

public partial class UI_SettingsPanelButtonRow
{
	public UnityEngine.UI.Button Button;
	public SettingsPanelButtonRowData ButtonData;
}
