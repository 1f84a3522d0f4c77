/// <summary>
/// Title row data adding an optional secondary label, empty by default.
/// </summary>
public class SettingsPanelTitleRowData : SettingsPanelRowData
{
	public string SubLabel;

	public SettingsPanelTitleRowData(string label, string subLabel = "")
		: base(label, SettingsPanelRowType.Title)
	{
		SubLabel = subLabel;
	}
}
