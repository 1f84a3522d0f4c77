using Twitch;
using UnityEngine;

public partial class UI_SettingsPanelKeyBindRow
{
	public int currentSlot;
	public bool disableNextTick;
	public KeyCode keyCode;
	public SettingsPanelKeyBindRowData RowData;
}
