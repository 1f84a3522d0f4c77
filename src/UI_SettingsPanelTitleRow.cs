/*
 * A settings title row that adds a sub-label under the base label, wrapped at 400 units.
 */
using UnityEngine;

public partial class UI_SettingsPanelTitleRow : UI_SettingsPanelRow
{
    public UI_SettingsPanelTitleRow()
    {
    }

    public override void Apply(SettingsPanelRowData data)
    {
        base.Apply(data);

        SettingsPanelTitleRowData rowData = data as SettingsPanelTitleRowData;
        SubLabelField.text = rowData.SubLabel;
        SubLabelField.WrapText(400f);
    }
}
