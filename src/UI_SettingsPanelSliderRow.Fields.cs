using System;
using UnityEngine;

public partial class UI_SettingsPanelSliderRow
{
	public UnityEngine.UI.Slider Slider;
	public SettingsPanelSliderRowData SliderData;
	public float ValueWidth;
}
