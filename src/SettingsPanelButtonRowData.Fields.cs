using UnityEngine;

public partial class SettingsPanelButtonRowData
{
	public string ButtonText;
}
