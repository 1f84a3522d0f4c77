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
}
