public partial class SettingsPanelRowData
{
	public UI_SettingsPanelRow Row;
}
