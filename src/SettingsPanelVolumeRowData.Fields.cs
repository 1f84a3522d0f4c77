using System;
using UnityEngine;

public partial class SettingsPanelVolumeRowData
{
	public AudioItem.AudioItemType audioItemType;
	public string PrefName;
	/// <summary>
	/// Null unless assigned, so callers must check before invoking it.
	/// </summary>
	public Func<bool> OnChange;
}
