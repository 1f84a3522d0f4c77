/*
 * A settings row with a text field and submit button. Clicking the field enables the component,
 * and while it is enabled OnGUI draws an IMGUI TextField over InputBackground, holding focus and
 * the typed text. A click outside the field, or Return, unfocuses it and shows the text or a grey
 * placeholder in the label; the button or Return submit the text to the data's Callback.
 */
using System;
using UnityEngine;

public partial class UI_SettingsPanelTextInputRow : UI_SettingsPanelRow
{
    public UI_SettingsPanelTextInputRow()
    {
        DefaultValueColor = new Color(0.7f, 0.7f, 0.7f);
    }

    private void Awake()
    {
        UIEventListener.Get(Button).onClick += onSubmitClick;
        UIEventListener.Get(InputBackground).onClick += onFieldClick;
        enabled = false;
    }

    private void onSubmitClick(GameObject go = null)
    {
        // Empty text, or text equal to the placeholder, is never submitted.
        if (text == RowData.DefaultTextValue || string.IsNullOrEmpty(text))
        {
            return;
        }
        else
        {
            if (RowData != null && RowData.Callback != null)
            {
                RowData.Callback(text);
            }
        }
    }

    private void onFieldClick(GameObject go)
    {
        FocusField();
    }

    private void FocusField()
    {
        // The enabled flag doubles as the focused state, since OnGUI runs only while enabled.
        if (enabled)
        {
            return;
        }

        LabelField.text = string.Empty;
        enabled = true;
    }

    private void UnfocusField()
    {
        if (!enabled)
        {
            return;
        }

        // Empty text brings back the placeholder in the default colour; otherwise the typed text
        // shows in the label's own colour.
        if (text == string.Empty)
        {
            LabelField.text = RowData.DefaultTextValue;
            LabelField.color = DefaultValueColor;

        }
        else
        {
            LabelField.text = text;
            LabelField.color = realValueColor;
        }

        // Label is cut to the background width less 18, ending in "..".
        LabelField.Truncate(InputBackground.transform.localScale.x - 18f, "..");
        enabled = false;
    }

    private void OnGUI()
    {
        if (Event.current.isKey && Event.current.keyCode == KeyCode.Return)
        {
            // Return unfocuses before submitting, so the label shows the submitted text.
            UnfocusField();
            onSubmitClick();
            return;
        }

        Rect screenRectForCenterPivotSprite = UICamera.GetScreenRectForCenterPivotSprite(InputBackground);

        Vector3 mousePosition = Input.mousePosition;

        // Input.mousePosition starts at the bottom of the screen while GUI rects start at the top,
        // so y is flipped before the hit test.
        mousePosition.y = (float)Screen.height - mousePosition.y;

        if (Input.GetMouseButtonDown(0) && !screenRectForCenterPivotSprite.Contains(mousePosition))
        {
            UnfocusField();
            return;
        }

        CreateStyle();

        // Scales NGUI sizes to screen pixels; with pixelSizeAdjustment 0.5 the factor is 2, giving
        // left padding 22 and right 10.
        float guiScaleFactor = 1 / UIRoot.Instance.pixelSizeAdjustment;
        
        inputStyle.fontSize = (int)(LabelField.fontSize * guiScaleFactor);
        inputStyle.padding = new RectOffset((int)(guiScaleFactor * 11), (int)(guiScaleFactor * 5), 3, 3);

        GUI.SetNextControlName("input");
        // The field is limited to the data's MaxChars and refocused every pass.
        text = GUI.TextField(screenRectForCenterPivotSprite, text, RowData.MaxChars, inputStyle);
        GUI.FocusControl("input");
    }

    private void CreateStyle()
    {
        // The style is built once; OnGUI rewrites its font size and padding every pass.
        if (inputStyle != null)
            return;

        inputStyle = new GUIStyle();
        inputStyle.font = LabelField.font;
        inputStyle.fontSize = LabelField.fontSize;
        inputStyle.fontStyle = LabelField.fontStyle;
        inputStyle.normal.textColor = realValueColor;
        inputStyle.padding = new RectOffset(11, 5, 3, 3);
    }

    public override void Apply(SettingsPanelRowData data)
    {
        base.Apply(data);
        RowData = data as SettingsPanelTextInputRowData;
        Button.SetText(RowData.ButtonText, true);
        LabelField.text = RowData.DefaultTextValue;
        // The label's prefab colour is saved as the colour for real text before the placeholder
        // colour replaces it.
        realValueColor = LabelField.color;
        LabelField.color = DefaultValueColor;
        text = string.Empty;

    }


}
