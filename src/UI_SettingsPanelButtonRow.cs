/*
 * A settings row holding one button: Awake forwards each click to the callback in its
 * SettingsPanelButtonRowData, and Apply sets the button caption. The data type carries the caption
 * and callback and marks itself as a Button row.
 */
using UnityEngine;

public partial class UI_SettingsPanelButtonRow : UI_SettingsPanelRow
{
    private void Awake()
    {
        UIEventListener.Get(Button).onClick += onClick;
    }

    private void onClick(GameObject go)
    {
        // A click before Apply, or with no callback, does nothing.
        if (ButtonData != null && ButtonData.Callback != null)
        {
            ButtonData.Callback(go);
        }
    }

    public override void Apply(SettingsPanelRowData data)
    {
        base.Apply(data);
        ButtonData = data as SettingsPanelButtonRowData;
        Button.SetText(ButtonData.ButtonText, true);
    }
}

public partial class SettingsPanelButtonRowData : SettingsPanelRowData
{
    public SettingsPanelButtonRowData(string label, string buttonText, System.Action<GameObject> callback)
        : base(label, SettingsPanelRowType.Button)
    {
        ButtonText = buttonText;
        Callback = callback;
    }

    public System.Action<GameObject> Callback { get; private set; }
}
