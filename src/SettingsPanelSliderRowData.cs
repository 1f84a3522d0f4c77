/*
 * Slider row data holding an integer value and a Max, compared against the value last saved.
 * UpdateValue calls Callback with false. Save calls it with true before committing, so the
 * callback can still compare StartingValue and CurrentValue.
 */
using System;
using UnityEngine;

public partial class SettingsPanelSliderRowData : SettingsPanelRowData
{
	public int StartingValue
	{
		get;
		protected set;
	}

	public int CurrentValue
	{
		get;
		protected set;
	}

	public int Max
	{
		get;
		protected set;
	}

	public Action<bool, SettingsPanelSliderRowData> Callback
	{
		get;
		private set;
	}

	/// <summary>
	/// The label-only form leaves values at 0 and Callback null; protected setters let subclasses
	/// fill them.
	/// </summary>
	public SettingsPanelSliderRowData(string label)
		: base(label, SettingsPanelRowType.Slider)
	{
	}

	public SettingsPanelSliderRowData(string label, int startingValue, int max, Action<bool, SettingsPanelSliderRowData> callback)
		: base(label, SettingsPanelRowType.Slider)
	{
		StartingValue = startingValue;
		CurrentValue = startingValue;
		Max = max;
		Callback = callback;
	}

	public virtual void UpdateValue(int newValue)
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
			return StartingValue != CurrentValue;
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

	public override void RegisterRow(UI_SettingsPanelRow row)
	{
		base.RegisterRow(row);
		// Null if the row is not a slider row.
		SliderRow = (row as UI_SettingsPanelSliderRow);
	}

	public override void UnRegisterRow()
	{
		base.UnRegisterRow();
		SliderRow = null;
	}
}
