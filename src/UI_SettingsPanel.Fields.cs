using strange.extensions.signal.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using UnityEngine;

public partial class UI_SettingsPanel
{
	public UIButtonState AccountButton;
	public UIButtonState AudioButton;
	public UI_SettingsPanelRow ButtonRowTemplate;
	public UI_SettingsPanelRow CheckboxRowTemplate;
	public UIButtonState ControlsButton;
	public UI_SettingsPanelRow DropDownRowTemplate;
	public UIButtonState GeneralButton;
	public UI_SettingsPanelRow KeyBindRowTemplate;
	public float rowHeight;
	public UI_SettingsPanelRow SliderRowTemplate;
	public UI_SettingsPanelRow SubTitleRowTemplate;
	public UI_SettingsPanelRow TextInputRowTemplate;
	public UI_SettingsPanelRow TitleRowTemplate;
}
