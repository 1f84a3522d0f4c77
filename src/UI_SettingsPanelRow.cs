/*
 * Base for settings rows: Apply binds the data, registers this row with it, and sets the label and
 * object name.
 */
using System;
using UnityEngine;

public partial class UI_SettingsPanelRow : MonoBehaviour
{
    public SettingsPanelRowType Type { get; private set; }

    public virtual void Apply(SettingsPanelRowData data)
    {
        Data = data;
        Type = Data.Type;

        Data.RegisterRow(this);

        LabelField.text = data.Label;
        gameObject.name = "Row-" + data.Label;
    }
}
