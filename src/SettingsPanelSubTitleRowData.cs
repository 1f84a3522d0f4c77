/// <summary>
/// Subtitle row data carrying only its label and row type.
/// </summary>
public class SettingsPanelSubTitleRowData : SettingsPanelRowData
{
	public SettingsPanelSubTitleRowData(string label)
		: base(label, SettingsPanelRowType.SubTitle)
	{
	}
}
