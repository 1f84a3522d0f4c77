/*
 * Text input row data holding default text, a character limit and a callback that takes a string;
 * its base label is empty.
 */
using System;

public class PopupTextInputRowData : SettingsPanelRowData
{
	public string DefaultTextValue;

	public int MaxChars;

	public Action<string> Callback
	{
		get;
		private set;
	}

	public PopupTextInputRowData(string defaultText, int maxChars, string buttonText, Action<string> callback)
		: base(string.Empty, SettingsPanelRowType.TextInput)
	{
		DefaultTextValue = defaultText;
		MaxChars = maxChars;
		Callback = callback;
	}
}
