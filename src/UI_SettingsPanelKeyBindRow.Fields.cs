using Twitch;
using UnityEngine;

public partial class UI_SettingsPanelKeyBindRow
{
	/// <summary>
	/// Two distinct button references; each must be wired in the inspector on its own.
	/// </summary>
	public UIButton Button1;
	public UIButton Button2;
	public int currentSlot;
	public bool disableNextTick;
	public KeyCode keyCode;
	public SettingsPanelKeyBindRowData RowData;
}
