/*
 * Settings row whose text input is an IMGUI TextField drawn over an NGUI background sprite. The
 * enabled flag doubles as the focus state, because OnGUI runs only while the component is enabled.
 * Clicking the background turns input on. Return or a click outside turns it off, and Return also
 * submits the text.
 */
using System;
using UnityEngine;

public partial class UI_PopupTextInputRow : UI_SettingsPanelRow
{
	public UI_PopupTextInputRow()
	{
		DefaultValueColor = new Color(0.7f, 0.7f, 0.7f);
	}

	private void Awake()
	{
		UIEventListener.Get(InputBackground).onClick += onFieldClick;
		enabled = false;
	}

	public void onSubmitClick(GameObject go = null)
	{
		// Empty input, or text equal to the placeholder, is never passed to the callback.
		if (text == RowData.DefaultTextValue || string.IsNullOrEmpty(text))
		{
			return;
		}

		if (RowData != null && RowData.Callback != null)
		{
			RowData.Callback(text);
		}
	}

	private void onFieldClick(GameObject go)
	{
		FocusField();
	}

	private void FocusField()
	{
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

		LabelField.Truncate(InputBackground.transform.localScale.x - 18, "..");
		enabled = false;
	}

	private void OnGUI()
	{
		if (Event.current.isKey && Event.current.keyCode == KeyCode.Return)
		{
			UnfocusField();
			onSubmitClick();
			return;
		}

		var backgroundRect = UICamera.GetScreenRectForCenterPivotSprite(InputBackground);

		var mousePos = Input.mousePosition;
		// Input.mousePosition starts at the bottom-left and GUI rects at the top-left. With
		// Screen.height 768, a mouse y of 100 becomes 668.
		mousePos.y = Screen.height - mousePos.y;

		if (Input.GetMouseButtonDown(0) && !backgroundRect.Contains(mousePos))
		{
			UnfocusField();
			return;
		}

		CreateStyle();
		// Scales NGUI sizes to screen pixels. A pixelSizeAdjustment of 0.5 gives a rate of 2, so a
		// size-20 font becomes 40 and the horizontal padding becomes 22 and 10.
		var conversionRate = 1f / UIRoot.Instance.pixelSizeAdjustment;
		inputStyle.fontSize = (int) (LabelField.fontSize * conversionRate);
		inputStyle.padding = new RectOffset((int) (conversionRate * 11), (int) (conversionRate * 5), 3, 3);
		GUI.SetNextControlName("input");
		text = GUI.TextField(backgroundRect, text, RowData.MaxChars, inputStyle);
		// Focus is reapplied on every GUI pass, so keystrokes go into the field without clicking
		// it.
		GUI.FocusControl("input");
	}

	void CreateStyle()
	{
		if (inputStyle != null)
		{
			return;
		}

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
		RowData = data as PopupTextInputRowData;
		LabelField.text = RowData.DefaultTextValue;
		// The label's configured color is saved as the typed-text color before the label switches
		// to placeholder gray.
		realValueColor = LabelField.color;
		LabelField.color = DefaultValueColor;
		text = string.Empty;
	}
}
