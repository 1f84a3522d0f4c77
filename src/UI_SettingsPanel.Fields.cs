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
	/// <summary>
	/// These three are injected after construction, so they are null inside any constructor. The UI
	/// fields below are set directly.
	/// </summary>
	[Inject]
	public PopupSignal popup { get; set; }
	[Inject]
	public UpdateAccountNameSignal UpdateAccountNameSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	public UIButton ApplyButton;
	public UIButton CancelButton;
	public UITable SettingsRowLabel;
	public GameObject RowsPanel;
	public UIDraggablePanel RowsDraggablePanel;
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
