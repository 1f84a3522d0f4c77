/*
 * A settings row with a drop-down: Apply fills the options and selection from the data, and each
 * change sends the selected index back to it.
 */
using UnityEngine;

public partial class UI_SettingsPanelDropDownRow : UI_SettingsPanelRow
{
    public UI_SettingsPanelDropDownRow()
    {
    }

    private void Awake()
    {
        DropDown.OnChanged += onChanged;
    }

    private void onChanged(UI_DropDown dropdown)
    {
        if (DropDownData != null)
        {
            DropDownData.UpdateValue(dropdown.SelectedIndex);
        }
    }

    public override void Apply(SettingsPanelRowData data)
    {
        base.Apply(data);
        DropDownData = data as SettingsPanelDropDownRowData;
        DropDown.SetOptions(DropDownData.Options, DropDownData.SelectedIndex);
    }
}
