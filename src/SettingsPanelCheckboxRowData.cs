/*
 * Checkbox row data that tracks a saved and a pending value. UpdateValue stores the pending value
 * and calls Callback with false. Save calls it with true before copying pending into saved, so the
 * callback still sees both values.
 */
using System;

public partial class SettingsPanelCheckboxRowData : SettingsPanelRowData
{
	/// <summary>
	/// When false, IsChanged stays false even after edits, though Save still runs the callback.
	/// </summary>
	private bool ReportChange;

	public bool StartingValue
	{
		get;
		private set;
	}

	public bool CurrentValue
	{
		get;
		private set;
	}

	public Action<bool, SettingsPanelCheckboxRowData> Callback
	{
		get;
		private set;
	}

	public SettingsPanelCheckboxRowData(string label, bool startingValue, Action<bool, SettingsPanelCheckboxRowData> callback, bool reportChange = true)
		: base(label, SettingsPanelRowType.Checkbox)
	{
		StartingValue = startingValue;
		CurrentValue = startingValue;
		Callback = callback;
		ReportChange = reportChange;
	}

	public override void RegisterRow(UI_SettingsPanelRow row)
	{
		base.RegisterRow(row);
		// Null if the row is not a checkbox row, because of the as cast.
		CheckboxRow = (row as UI_SettingsPanelCheckboxRow);
	}

	public override void UnRegisterRow()
	{
		base.UnRegisterRow();
		CheckboxRow = null;
	}

	public void UpdateValue(bool newValue)
	{
		CurrentValue = newValue;
		if (Callback != null)
		{
			Callback(false, this);
		}
	}

	public override bool IsChanged
	{
		get
		{
			return ReportChange && StartingValue != CurrentValue;
		}
	}

	public override void Save()
	{
		if (Callback != null)
		{
			Callback(true, this);
		}
		StartingValue = CurrentValue;
	}
}
