/*
 * Text input row data with an empty label, button text, default text, a character limit and a
 * callback taking the string.
 */
using System;

public class SettingsPanelTextInputRowData : SettingsPanelRowData
{
	public string ButtonText;

	public string DefaultTextValue;

	public int MaxChars;

	public Action<string> Callback
	{
		get;
		private set;
	}

	public SettingsPanelTextInputRowData(string defaultText, int maxChars, string buttonText, Action<string> callback)
		: base(string.Empty, SettingsPanelRowType.TextInput)
	{
		ButtonText = buttonText;
		DefaultTextValue = defaultText;
		MaxChars = maxChars;
		Callback = callback;
	}
}
