/*
 * Drop-down row data holding option labels and a selected index, compared against the index last
 * saved. UpdateValue notifies Callback with false and the index; Save notifies it with true, then
 * makes the current index the saved one.
 */
using System;
using UnityEngine;

public class SettingsPanelDropDownRowData : SettingsPanelRowData
{
	public string[] Options;

	/// <summary>
	/// Assigning this field directly skips the callback but still counts for IsChanged.
	/// </summary>
	public int SelectedIndex;

	private int StartingIndex;

	public Action<bool, int> Callback
	{
		get;
		private set;
	}

	public SettingsPanelDropDownRowData(string label, string[] options, int selectedIndex, Action<bool, int> callback)
		: base(label, SettingsPanelRowType.DropDown)
	{
		Options = options;
		StartingIndex = selectedIndex;
		SelectedIndex = selectedIndex;
		Callback = callback;
	}

	public virtual void UpdateValue(int newValue)
	{
		SelectedIndex = newValue;
		if (Callback != null)
		{
			Callback(false, SelectedIndex);
		}
	}

	public override bool IsChanged
	{
		get
		{
			return StartingIndex != SelectedIndex;
		}
	}

	public override void Save()
	{
		if (Callback != null)
		{
			Callback(true, SelectedIndex);
		}
		StartingIndex = SelectedIndex;
		Debug.LogWarning("saving drop down");
	}
}
