using System;
using UnityEngine;

public partial class UI_SettingsPanelSliderRow
{
	/// <summary>
	/// ValueStartColor and ValueChangedColor are two separate serialized colors, each set in the
	/// inspector.
	/// </summary>
	public UISlider Slider;
	public UITextField ValueField;
	public Color ValueStartColor;
	public Color ValueChangedColor;
	public SettingsPanelSliderRowData SliderData;
	public float ValueWidth;
}
