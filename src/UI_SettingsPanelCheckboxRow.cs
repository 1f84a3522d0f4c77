/*
 * A settings row with a checkbox: each state change updates the row's data, shows "On" or "Off",
 * and colours the value by whether it differs from the starting value. Apply sets the checkbox
 * from the data's current value.
 */
using UnityEngine;

public partial class UI_SettingsPanelCheckboxRow : UI_SettingsPanelRow
{
    public UI_SettingsPanelCheckboxRow()
    {
        ValueWidth = 130f;
    }

    private void Awake()
    {
        Checkbox.onStateChange += onChanged;
    }

    private void onChanged(bool check)
    {
        if (CheckBoxData != null)
            CheckBoxData.UpdateValue(check);

        if (CheckBoxData.CurrentValue)
            ValueField.text = "On";
        else
            ValueField.text = "Off";

        // Start colour when back at the saved value, changed colour otherwise.
        if (CheckBoxData.CurrentValue == CheckBoxData.StartingValue)
            ValueField.color = ValueStartColor;
        else
            ValueField.color = ValueChangedColor;
    }

    public override void Apply(SettingsPanelRowData data)
    {
        base.Apply(data);
        CheckBoxData = data as SettingsPanelCheckboxRowData;
        Checkbox.isChecked = CheckBoxData.CurrentValue;
    }
}
