using System;
using UnityEngine;

public partial class SettingsPanelSliderRowData
{
	public UI_SettingsPanelSliderRow SliderRow;
}
