/*
 * Builds and drives a tabbed settings screen. GenerateSettings fills four panes of row data
 * (general, controls, audio, about) from ClientPrefs, the player profile and the input bindings,
 * and SelectTab and BuildPanel turn the chosen pane into row objects stacked down the panel. Each
 * option row carries a callback. The row calls it with save=false while the user edits, to refresh
 * its label and re-run CheckForChanges, and with save=true when DeferredSave writes the changed
 * rows. After a save, profile, input and graphics settings are applied and the current tab is
 * rebuilt. Key-binding edits are reconciled across all key-bind rows, with a swap dialog when a
 * key is already taken.
 */
using strange.extensions.signal.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using UnityEngine;

public partial class UI_SettingsPanel : Navigable
{
	/// <summary>
	/// One tab: its display name and its rows in display order. Code elsewhere reaches some rows by
	/// position, so adding or removing rows can shift those indexes.
	/// </summary>
	public class SettingsPaneData
	{
		public List<SettingsPanelRowData> Rows;

		public string Name
		{
			get;
			private set;
		}

		public SettingsPaneData(string name)
		{
			Rows = new List<SettingsPanelRowData>();
			Name = name;
		}
	}

	/// <summary>
	/// Panes in tab order. BuildTabs and SelectTab index this list with the same positions as
	/// tabButtons, so the panes must be added in the order the buttons are added in Awake.
	/// </summary>
	private List<SettingsPaneData> settings;

	/// <summary>
	/// Every key-bind row shown in the controls pane. onKeyBindingCallback searches it for
	/// conflicts, and it is refreshed after each rebind or reset.
	/// </summary>
	private List<SettingsPanelKeyBindRowData> keyBinds;

	/// <summary>
	/// Index of the pane currently shown, or -1 when none. DeferredSave briefly sets it to -2 so
	/// the following SelectTab call sees a change and rebuilds the rows.
	/// </summary>
	private int lastTabIndex;

	public List<UIButtonState> tabButtons;

	/// <summary>
	/// These row data objects are kept in fields so that one callback can reach a partner row: zoom
	/// toggle and hold, linked X and Y sensitivity.
	/// </summary>
	private SettingsPanelCheckboxRowData LinkSensitivityData;

	private SettingsPanelCheckboxRowData ToggleZoomData;

	private SettingsPanelCheckboxRowData HoldZoomData;

	private SettingsPanelCheckboxRowData ToggleCrouchData;

	private SettingsPanelSliderRowData SensitivityXData;

	private SettingsPanelSliderRowData SensitivityYData;

	public List<UI_SettingsPanelRow> Rows;

	public Signal RestartSignal;

	/// <summary>
	/// For each entry, the first two letters lowercased become the stored pack name ("English"
	/// becomes "en"), so every entry needs at least two characters.
	/// </summary>
	public string[] SoundPacks = new string[1] { "English" };

	/// <summary>
	/// Entries are lowercased when stored as the locale. "Steam Default" is stored as an empty
	/// string by GetCorrectLanguage.
	/// </summary>
	public string[] LangPacks = new string[7] { "EN", "DE", "FR", "PT-BR", "ES", "RU", "Steam Default" };

	/// <summary>
	/// Labels indexed by the resolution slider value. Filled by GenerateSettings only when no game
	/// session is running.
	/// </summary>
	private List<string> resolutionStrings;

	private List<string> qualityStrings;

	private Dictionary<SettingsPanelSliderRowData, Tuple2<string, float>> startingVolumes;

	/// <summary>
	/// Pending swap state. onKeyBindingCallback sets these four fields before showing the conflict
	/// dialog, and onSwapKeyBindsDialogClosed reads them when the dialog is answered.
	/// </summary>
	private SettingsPanelKeyBindRowData dataGettingNewKey;

	private SettingsPanelKeyBindRowData dataGettingOldKey;

	private int oldSlot;

	private int newSlot;

	private KeyCode newKeyCode;

	public UI_SettingsPanel()
	{
		settings = new List<SettingsPaneData>();
		keyBinds = new List<SettingsPanelKeyBindRowData>();
		// -1 means no tab is selected, which matches the guards in SelectTab.
		lastTabIndex = -1;
		tabButtons = new List<UIButtonState>();
		Rows = new List<UI_SettingsPanelRow>();
		RestartSignal = new Signal();
		resolutionStrings = new List<string>();
		qualityStrings = new List<string>();
		startingVolumes = new Dictionary<SettingsPanelSliderRowData, Tuple2<string, float>>();
	}

	/// <summary>
	/// Buttons are added to tabButtons in the order General, Controls, Audio, Account. A button's
	/// position in that list is the pane index it opens, and it matches the order in which
	/// GenerateSettings adds panes.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(CancelButton).onClick += onCloseClicked;
		UIEventListener.Get(ApplyButton).onClick += onApplyClicked;
		UIEventListener.Get(GeneralButton.gameObject).onClick += onTabClicked;
		tabButtons.Add(GeneralButton);
		UIEventListener.Get(ControlsButton.gameObject).onClick += onTabClicked;
		tabButtons.Add(ControlsButton);
		UIEventListener.Get(AudioButton.gameObject).onClick += onTabClicked;
		tabButtons.Add(AudioButton);
		UIEventListener.Get(AccountButton.gameObject).onClick += onTabClicked;
		tabButtons.Add(AccountButton);
		// Vertical distance between consecutive rows in BuildPanel.
		rowHeight = 0.6f;
	}

	/// <summary>
	/// Labels are set first, then the rows are generated. GenerateSettings ends by clearing the
	/// selection and showing the first pane one frame later.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		Localize();
		NGUITools.SetEnabled(RowsPanel, false);
		GenerateSettings();
	}

	/// <summary>
	/// Preview (save=false) shows the quality name for slider values 0 to 4. Save writes the index
	/// and, when the game settings force a reload, shows a dialog. In a standalone build, or when
	/// the web-player flag asks for a restart, the dialog only explains that a restart is needed.
	/// Otherwise it offers to reload now, and OK dispatches RestartSignal.
	/// </summary>
	private void graphicsQualityCallback(bool save, SettingsPanelSliderRowData data)
	{
		if (save)
		{
			ClientPrefs.SetInt("GameSettings.GraphicsQuality", data.CurrentValue);
			if (GlobalGameData.Data.GameSettings.ForceReloadOnQualityChange)
			{
				SimpleDialogData simpleDialogData = new SimpleDialogData();
				simpleDialogData.TitleText = LocDataManager.GetString(Twitch.LocStrings.OPTIONS_RELOAD_REQUIRED);
				// True outside both the editor and the web player, or whenever the web player is
				// configured to require a restart.
				if ((!Application.isEditor && !Application.isWebPlayer) || GlobalGameData.Data.GameSettings.WebPlayerRequiresRestartInsteadOfRefresh)
				{
					simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.OPTIONS_RESTART_REQUIRED_BODY);
					simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.OK);
				}
				else
				{
					simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.OPTIONS_RELOAD_REQUIRED_BODY);
					simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.RELOAD_GAME);
					simpleDialogData.CancelButtonText = LocDataManager.GetString(Twitch.LocStrings.RELOAD_LATER_CANCEL_BUTTON);
					simpleDialogData.ShowCloseButton = true;
					simpleDialogData.Callback = delegate(SimpleDialogDismissedType type)
					{
						if (type == SimpleDialogDismissedType.OK)
						{
							RestartSignal.Dispatch();
						}
					};
				}
				popup.Dispatch(simpleDialogData, true);
			}
		}
		else
		{
			// The slider maximum of 4 matches the five labels added in GenerateSettings.
			data.SliderRow.SetValueText(qualityStrings[data.CurrentValue]);
			CheckForChanges();
		}
	}

	private void resolutionCallback(bool save, SettingsPanelSliderRowData data)
	{
		if (save)
		{
			// The slider value indexes NativeResolutions directly, in the same order in which
			// resolutionStrings was built.
			Resolution resolution = GameOptionsManager.NativeResolutions[data.CurrentValue];
			ClientPrefs.SetInt("GameSettings.ResolutionX", resolution.width);
			ClientPrefs.SetInt("GameSettings.ResolutionY", resolution.height);
		}
		else
		{
			data.SliderRow.SetValueText(resolutionStrings[data.CurrentValue]);
			CheckForChanges();
		}
	}

	private void ssaaCallback(bool save, SettingsPanelSliderRowData data)
	{
		if (save)
		{
			GameOptionsManager.SetSSAAQualityLevel(data.CurrentValue);
			ClientPrefs.SetInt("GameSettings.SSAALevel", data.CurrentValue);
		}
		else
		{
			// The slider maximum is 2, so these three cases cover every value.
			switch (data.CurrentValue)
			{
			case 0:
				data.SliderRow.SetValueText("Off");
				break;
			case 1:
				data.SliderRow.SetValueText("X2");
				break;
			case 2:
				data.SliderRow.SetValueText("X4");
				break;
			}
			CheckForChanges();
		}
	}

	private void fovCallback(bool save, SettingsPanelSliderRowData data)
	{
		// The slider stores an offset from the minimum FOV. For example, a minimum of 60 and a
		// slider value of 15 give 75.
		int fov = data.CurrentValue + (int)GlobalGameData.Data.GameSettings.Player.MainCameraFOVMin;
		if (save)
		{
			ProfileManager.Profile.Settings.FOV = fov;
		}
		else
		{
			data.SliderRow.SetValueText(fov.ToString());
			CheckForChanges();
		}
	}

	private void mouseSensitivityXCallback(bool save, SettingsPanelSliderRowData data)
	{
		// Slider value v maps to (v + 5) / 100, so the range 0..495 gives 0.05 to 5.00. For
		// example, v = 95 gives 1.00.
		float mouseSpeed = (float)(data.CurrentValue + 5) / 100f;
		if (save)
		{
			ClientPrefs.SetFloat("GameSettings.MouseSpeedX", mouseSpeed);
			return;
		}
		// When the axes are linked, moving X pushes the same value onto the Y slider, but only if
		// Y's row is currently built. Once both values are equal, the push is skipped, so Y's own
		// callback does not push back.
		if (LinkSensitivityData.CurrentValue && SensitivityYData.CurrentValue != data.CurrentValue && SensitivityYData.Row != null)
		{
			UI_SettingsPanelSliderRow uI_SettingsPanelSliderRow = SensitivityYData.Row as UI_SettingsPanelSliderRow;
			uI_SettingsPanelSliderRow.Slider.SetValue(data.CurrentValue);
		}
		data.SliderRow.SetValueText(string.Format("{0:0.00}", mouseSpeed));
		CheckForChanges();
	}

	private void mouseSensitivityYCallback(bool save, SettingsPanelSliderRowData data)
	{
		float mouseSpeed = (float)(data.CurrentValue + 5) / 100f;
		if (save)
		{
			ClientPrefs.SetFloat("GameSettings.MouseSpeedY", mouseSpeed);
			return;
		}
		// Mirror of the X handler: a linked Y change is copied onto the X slider.
		if (LinkSensitivityData.CurrentValue && SensitivityXData.CurrentValue != data.CurrentValue && SensitivityXData.Row != null)
		{
			UI_SettingsPanelSliderRow uI_SettingsPanelSliderRow = SensitivityXData.Row as UI_SettingsPanelSliderRow;
			uI_SettingsPanelSliderRow.Slider.SetValue(data.CurrentValue);
		}
		data.SliderRow.SetValueText(string.Format("{0:0.00}", mouseSpeed));
		CheckForChanges();
	}

	/// <summary>
	/// Only the preference is written here. The screen mode takes effect when DeferredSave calls
	/// GameOptionsManager.ApplySettings.
	/// </summary>
	private void fullscreenCallback(bool save, SettingsPanelCheckboxRowData data)
	{
		if (save)
		{
			ClientPrefs.SetBool("GameSettings.FullScreen", data.CurrentValue);
		}
		else
		{
			CheckForChanges();
		}
	}

	private void invertMouseCallback(bool save, SettingsPanelCheckboxRowData data)
	{
		if (save)
		{
			ProfileManager.Profile.Settings.InvertMouse = data.CurrentValue;
		}
		else
		{
			CheckForChanges();
		}
	}

	private void flavorVoiceOversCallback(bool save, SettingsPanelCheckboxRowData data)
	{
		if (save)
		{
			ProfileManager.Profile.Settings.FlavorVoiceoversEnabled = data.CurrentValue;
		}
		else
		{
			CheckForChanges();
		}
	}

	/// <summary>
	/// The Toggle and Hold rows both use this callback and together show one boolean. The method
	/// does nothing unless both rows are built. In preview, checking one row sets the other to the
	/// opposite value. When saving, only the Toggle row writes ZoomToggle, so the Hold row's save
	/// has no effect of its own.
	/// </summary>
	private void zoomToggleCallback(bool save, SettingsPanelCheckboxRowData data)
	{
		if (HoldZoomData == null || HoldZoomData.CheckboxRow == null || ToggleZoomData == null || ToggleZoomData.CheckboxRow == null)
		{
			return;
		}
		if (save)
		{
			if (data == ToggleZoomData)
			{
				ProfileManager.Profile.Settings.ZoomToggle = data.CurrentValue;
			}
		}
		else
		{
			if (data == ToggleZoomData)
			{
				HoldZoomData.CheckboxRow.Checkbox.isChecked = !data.CurrentValue;
			}
			else
			{
				ToggleZoomData.CheckboxRow.Checkbox.isChecked = !data.CurrentValue;
			}
			CheckForChanges();
		}
	}

	/// <summary>
	/// Does nothing, for preview or for save, unless the crouch row currently has a built checkbox
	/// row.
	/// </summary>
	private void crouchToggleCallback(bool save, SettingsPanelCheckboxRowData data)
	{
		if (ToggleCrouchData == null || ToggleCrouchData.CheckboxRow == null || ToggleCrouchData == null || ToggleCrouchData.CheckboxRow == null)
		{
			return;
		}
		if (save)
		{
			ProfileManager.Profile.Settings.CrouchToggle = data.CurrentValue;
		}
		else
		{
			CheckForChanges();
		}
	}

	/// <summary>
	/// The link state is never saved. GenerateSettings derives it on load from whether the stored X
	/// and Y speeds are equal. Turning the link on copies X's value onto Y.
	/// </summary>
	private void linkMouseSensitivityCallback(bool save, SettingsPanelCheckboxRowData data)
	{
		if (SensitivityYData == null || SensitivityYData.SliderRow == null || SensitivityXData == null || SensitivityXData.SliderRow == null)
		{
			return;
		}
		if (!save)
		{
			if (data.CurrentValue)
			{
				SensitivityYData.SliderRow.Slider.SetValue(SensitivityXData.CurrentValue);
			}
			CheckForChanges();
		}
	}

	private void onLogoutClicked(GameObject go)
	{
		HomeServerManager.Logout();
	}

	/// <summary>
	/// Renames the account, then updates the stored row data so the about tab shows the new name
	/// the next time it is built.
	/// </summary>
	private void onChangeAccountNameClicked(string name)
	{
		ProfileManager.UpdateAccountName(name);
		// The fourth pane, About, holds the name's text-input row at index 2 (built in
		// GenerateSettings); its placeholder becomes the new name.
		SettingsPanelTextInputRowData settingsPanelTextInputRowData = (SettingsPanelTextInputRowData)settings[3].Rows[2];
		settingsPanelTextInputRowData.DefaultTextValue = name;
		UpdateAccountNameSignal.Dispatch();
	}

	/// <summary>
	/// The server result only chooses between a success dialog and a failure dialog.
	/// </summary>
	private void onRedeemCodeClicked(string code)
	{
		ProfileManager.UseRedeemCode(code, delegate(ReturnCode returnCode, UseRedeemCodeResponse response)
		{
			SimpleDialogData simpleDialogData = new SimpleDialogData();
			if (returnCode == ReturnCode.OK)
			{
				simpleDialogData.TitleText = LocDataManager.GetString(Twitch.LocStrings.REDEEM_CODE_SUCCESS_DIALOG_TITLE);
				simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.REDEEM_CODE_SUCCESS_DIALOG_BODY);
				simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.CONTINUE);
			}
			else
			{
				simpleDialogData.TitleText = LocDataManager.GetString(Twitch.LocStrings.REDEEM_CODE_FAILURE_DIALOG_TITLE);
				simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.REDEEM_CODE_FAILURE_DIALOG_BODY);
				simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.OK);
			}
			popup.Dispatch(simpleDialogData, true);
		});
	}

	/// <summary>
	/// Stores the two-letter pack code taken from the chosen entry, then reloads the sound pack.
	/// </summary>
	private void soundPackCallback(bool save, int index)
	{
		if (save)
		{
			ClientPrefs.SetString("LocSoundPackName", SoundPacks[index].ToLower().Substring(0, 2));
			LocSoundPack.LoadSoundPack(null, null, null, null);
		}
		else
		{
			CheckForChanges();
		}
	}

	/// <summary>
	/// Maps the "Steam Default" entry to an empty string and passes every other name through
	/// unchanged.
	/// </summary>
	private string GetCorrectLanguage(string lang)
	{
		if (lang == "Steam Default")
		{
			return string.Empty;
		}
		return lang;
	}

	/// <summary>
	/// Save writes the lowercased locale and uses the same ForceReloadOnQualityChange flag and
	/// restart-or-reload dialog as the graphics quality option.
	/// </summary>
	private void langPackCallback(bool save, int index)
	{
		if (save)
		{
			ClientPrefs.SetString("QuickStart.Locale", GetCorrectLanguage(LangPacks[index]).ToLower());
			if (GlobalGameData.Data.GameSettings.ForceReloadOnQualityChange)
			{
				SimpleDialogData simpleDialogData = new SimpleDialogData();
				simpleDialogData.TitleText = LocDataManager.GetString(Twitch.LocStrings.OPTIONS_RELOAD_REQUIRED);
				if ((!Application.isEditor && !Application.isWebPlayer) || GlobalGameData.Data.GameSettings.WebPlayerRequiresRestartInsteadOfRefresh)
				{
					simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.OPTIONS_RESTART_REQUIRED_BODY);
					simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.OK);
				}
				else
				{
					simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.OPTIONS_RELOAD_REQUIRED_BODY);
					simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.RELOAD_GAME);
					simpleDialogData.CancelButtonText = LocDataManager.GetString(Twitch.LocStrings.RELOAD_LATER_CANCEL_BUTTON);
					simpleDialogData.ShowCloseButton = true;
					simpleDialogData.Callback = delegate(SimpleDialogDismissedType type)
					{
						if (type == SimpleDialogDismissedType.OK)
						{
							RestartSignal.Dispatch();
						}
					};
				}
				popup.Dispatch(simpleDialogData, true);
			}
		}
		else
		{
			CheckForChanges();
		}
	}

	/// <summary>
	/// Rebuilds every pane from scratch, so all earlier row data and key-bind rows are discarded.
	/// Each row's starting value is read from preferences or the profile, which is what later
	/// IsChanged checks compare against.
	/// </summary>
	private void GenerateSettings()
	{
		settings.Clear();
		keyBinds.Clear();
		SettingsPaneData generalPane = new SettingsPaneData(LocDataManager.GetString(Twitch.LocStrings.OPTIONS_GENERAL_TITLE));
		settings.Add(generalPane);
		generalPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTIONS_DISPLAY_OPTIONS_TITLE), string.Empty));
		// During a game session the display options are replaced by one subtitle row. This gives
		// the general pane different row positions in the two cases.
		if (GameSession.Instance != null)
		{
			generalPane.Rows.Add(new SettingsPanelSubTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTIONS_DISPLAY_UNAVAILABLE_IN_GAME)));
		}
		else
		{
			qualityStrings.Clear();
			qualityStrings.Add(LocDataManager.GetString(Twitch.LocStrings.OPTION_QUALTIY_LOW));
			qualityStrings.Add(LocDataManager.GetString(Twitch.LocStrings.OPTION_QUALITY_MEDIUM));
			qualityStrings.Add(LocDataManager.GetString(Twitch.LocStrings.OPTION_QUALITY_HIGH));
			qualityStrings.Add(LocDataManager.GetString(Twitch.LocStrings.OPTION_QUALITY_HIGHEST));
			qualityStrings.Add(LocDataManager.GetString(Twitch.LocStrings.OPTION_QUALITY_EDITOR));
			int value = ClientPrefs.GetInt("GameSettings.GraphicsQuality", GameOptionsManager.DefaultQualitySetting);
			generalPane.Rows.Add(new SettingsPanelSliderRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_GRAPHICS_QUALITY), value, 4, graphicsQualityCallback));
			// Finds the stored resolution in the native list. If nothing matches, including the
			// 0x0 default on first run, the slider starts at index 0.
			int resolutionX = ClientPrefs.GetInt("GameSettings.ResolutionX", 0);
			int resolutionY = ClientPrefs.GetInt("GameSettings.ResolutionY", 0);
			int resolutionIndex = 0;
			resolutionStrings.Clear();
			for (int i = 0; i < GameOptionsManager.NativeResolutions.Count; i++)
			{
				Resolution resolution = GameOptionsManager.NativeResolutions[i];
				string empty = string.Empty;
				string item = resolution.width + "x" + resolution.height + empty;
				resolutionStrings.Add(item);
				if (resolution.width == resolutionX && resolution.height == resolutionY)
				{
					resolutionIndex = i;
				}
			}
			generalPane.Rows.Add(new SettingsPanelSliderRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_RESOLUTION), resolutionIndex, GameOptionsManager.NativeResolutions.Count - 1, resolutionCallback));
			bool fullScreen = ClientPrefs.GetBool("GameSettings.FullScreen", GameOptionsManager.DefaultFullscreenSetting);
			generalPane.Rows.Add(new SettingsPanelCheckboxRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_FULL_SCREEN), fullScreen, fullscreenCallback, true));
			int ssaaLevel = ClientPrefs.GetInt("GameSettings.SSAALevel", 0);
			generalPane.Rows.Add(new SettingsPanelSliderRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_SSAA), ssaaLevel, 2, ssaaCallback));
			int fovMin = (int)GlobalGameData.Data.GameSettings.Player.MainCameraFOVMin;
			int fovMax = (int)GlobalGameData.Data.GameSettings.Player.MainCameraFOVMax;
			// FOV slider range: 0 to (max - min). The start value is the profile FOV minus the
			// minimum.
			generalPane.Rows.Add(new SettingsPanelSliderRowData(LocDataManager.GetString(Twitch.LocStrings.FOV), (int)ProfileManager.Profile.Settings.FOV - fovMin, fovMax - fovMin, fovCallback));
		}
		generalPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_MOUSE), string.Empty));
		generalPane.Rows.Add(new SettingsPanelCheckboxRowData(LocDataManager.GetString(Twitch.LocStrings.INVERT_MOUSE_Y), ProfileManager.Profile.Settings.InvertMouse, invertMouseCallback, true));
		// The stored float is scaled by 100 and truncated, so 1.00 becomes 100. The slider then
		// starts at 100 - 5 = 95.
		int mouseSpeedX = (int)(ClientPrefs.GetFloat("GameSettings.MouseSpeedX", GlobalGameData.Data.GameSettings.DefaultMouseSensitivity) * 100f);
		int mouseSpeedY = (int)(ClientPrefs.GetFloat("GameSettings.MouseSpeedY", GlobalGameData.Data.GameSettings.DefaultMouseSensitivity) * 100f);
		// Link starts checked only when both truncated speeds are equal.
		bool isChecked = mouseSpeedX == mouseSpeedY;
		LinkSensitivityData = new SettingsPanelCheckboxRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_LINK_SENSITIVITY), isChecked, linkMouseSensitivityCallback, false);
		generalPane.Rows.Add(LinkSensitivityData);
		// A maximum of 495 gives a top speed of (495 + 5) / 100 = 5.00.
		SensitivityXData = new SettingsPanelSliderRowData(LocDataManager.GetString(Twitch.LocStrings.SENSITIVITY_X_AXIS), mouseSpeedX - 5, 495, mouseSensitivityXCallback);
		SensitivityYData = new SettingsPanelSliderRowData(LocDataManager.GetString(Twitch.LocStrings.SENSITIVITY_Y_AXIS), mouseSpeedY - 5, 495, mouseSensitivityYCallback);
		generalPane.Rows.Add(SensitivityXData);
		generalPane.Rows.Add(SensitivityYData);
		generalPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_ZOOM), string.Empty));
		ToggleZoomData = new SettingsPanelCheckboxRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_TOGGLE), ProfileManager.Profile.Settings.ZoomToggle, zoomToggleCallback, true);
		generalPane.Rows.Add(ToggleZoomData);
		// Hold starts as the opposite of Toggle, so exactly one of the two starts checked.
		HoldZoomData = new SettingsPanelCheckboxRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_HOLD), !ProfileManager.Profile.Settings.ZoomToggle, zoomToggleCallback, true);
		generalPane.Rows.Add(HoldZoomData);
		bool crouchToggle = ProfileManager.Profile.Settings.CrouchToggle;
		ToggleCrouchData = new SettingsPanelCheckboxRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_TOGGLE_CROUCH), crouchToggle, crouchToggleCallback, true);
		generalPane.Rows.Add(ToggleCrouchData);
		generalPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_LANGUAGE), string.Empty));
		// The current locale is matched case-insensitively against LangPacks. With no match, the
		// drop-down starts at index 0.
		int selectedIndex = 0;
		string selectedName = LocDataManager.Locale;
		for (int j = 0; j < LangPacks.Length; j++)
		{
			if (LangPacks[j].ToLower() == selectedName.ToLower())
			{
				selectedIndex = j;
			}
		}
		generalPane.Rows.Add(new SettingsPanelDropDownRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_LOCALE), LangPacks, selectedIndex, langPackCallback));
		bool isAdmin = CredentialsManager.Account.IsAdmin;
		SettingsPaneData controlsPane = new SettingsPaneData(LocDataManager.GetString(Twitch.LocStrings.CONTROLS));
		settings.Add(controlsPane);
		// One titled section per KeyCategory in enum order, skipping None and Misc. Admin-only
		// binds appear only for admin accounts, and the listed ids are never shown here.
		Array values = Enum.GetValues(typeof(KeyCategory));
		foreach (KeyCategory category in values)
		{
			if (category != KeyCategory.None && category != KeyCategory.Misc)
			{
				controlsPane.Rows.Add(new SettingsPanelTitleRowData(InputManager.GetPrettyCategoryName(category), string.Empty));
				List<KeyBind> list = (from b in InputManager.KeyBindsById.Values
					where b.Category == category && (!b.OnlyAdmin || isAdmin)
					select b).ToList();
				foreach (KeyBind item2 in list)
				{
					if (item2.Id != KeyId.GarbageCollect && 
						item2.Id != KeyId.TakeScreenshot && 
						item2.Id != KeyId.VoteYes && 
						item2.Id != KeyId.ToggleFPSCounter && 
						item2.Id != KeyId.RequestHelp && 
						item2.Id != KeyId.ShowLargeMap && 
						item2.Id != KeyId.ToggleMinimapVisibility && 
						item2.Id != KeyId.ZoomMinimapIn && 
						item2.Id != KeyId.ZoomMinimapOut && 
						item2.Id != KeyId.UseConsumable1 && 
						item2.Id != KeyId.UseConsumable2 && 
						item2.Id != KeyId.UseConsumable3 && 
						item2.Id != KeyId.FullScreen && 
						item2.Id != KeyId.SpectatorMoveDown && 
						item2.Id != KeyId.SpectatorMoveUp && 
						item2.Id != KeyId.ToggleDeathCamAim)
					{
						// Each row goes into the pane for display and into keyBinds for conflict
						// lookup.
						SettingsPanelKeyBindRowData settingsPanelKeyBindRowData = new SettingsPanelKeyBindRowData(item2, onKeyBindingCallback, onClickToBind, onEscapePressed);
						controlsPane.Rows.Add(settingsPanelKeyBindRowData);
						keyBinds.Add(settingsPanelKeyBindRowData);
					}
				}
			}
		}
		controlsPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_RESET_KEYBINDS), string.Empty));
		controlsPane.Rows.Add(new SettingsPanelButtonRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_RESET_CONTROLS_LABEL), LocDataManager.GetString(Twitch.LocStrings.RESET), onResetKeyBindsClicked));
		SettingsPaneData audioPane = new SettingsPaneData(LocDataManager.GetString(Twitch.LocStrings.AUDIO));
		settings.Add(audioPane);
		audioPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_LEVEL), string.Empty));
		// Volume rows report edits directly to CheckForChanges instead of using a save callback.
		audioPane.Rows.Add(new SettingsPanelVolumeRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_MASTER), AudioItem.AudioItemType.Master, CheckForChanges));
		audioPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_TYPE_MUSIC), string.Empty));
		audioPane.Rows.Add(new SettingsPanelVolumeRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_MUSIC), AudioItem.AudioItemType.Music, CheckForChanges));
		audioPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_ZOOM), string.Empty));
		audioPane.Rows.Add(new SettingsPanelVolumeRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_SFX), AudioItem.AudioItemType.Gameplay, CheckForChanges));
		audioPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_VOICE_OVERS), string.Empty));
		audioPane.Rows.Add(new SettingsPanelCheckboxRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_FLAVOR_VO_CHATTER), ProfileManager.Profile.Settings.FlavorVoiceoversEnabled, flavorVoiceOversCallback, true));
		audioPane.Rows.Add(new SettingsPanelVolumeRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_VOICE_OVER), AudioItem.AudioItemType.VoiceOver, CheckForChanges));
		selectedIndex = 0;
		// The stored pack name, or the locale, is compared with the first two letters of each
		// pack. With no match, index 0 is selected.
		selectedName = ClientPrefs.GetString("LocSoundPackName", LocDataManager.Locale).ToLower();
		for (int l = 0; l < SoundPacks.Length; l++)
		{
			if (SoundPacks[l].ToLower().Substring(0, 2) == selectedName)
			{
				selectedIndex = l;
			}
		}
		audioPane.Rows.Add(new SettingsPanelDropDownRowData(LocDataManager.GetString(Twitch.LocStrings.AUDIO_SOUND_PACK), SoundPacks, selectedIndex, soundPackCallback));
		SettingsPaneData aboutPane = new SettingsPaneData(LocDataManager.GetString(Twitch.LocStrings.ABOUT_HEADING));
		settings.Add(aboutPane);
		TextAsset textAsset = Resources.Load<TextAsset>("ChangesetVersion");
		// The version row reads the text of the ChangesetVersion resource. Without that resource
		// it falls back to "<editor>" in the editor and "unknown" elsewhere.
		string changeset = ((textAsset != null) ? textAsset.text : (Application.isEditor ? "<editor>" : "unknown"));
		aboutPane.Rows.Add(new SettingsPanelTitleRowData(LocDataManager.GetString(Twitch.LocStrings.OPTION_VERSION), $"{GlobalGameData.Data.GameSettings.WebplayerVersionDisplay}.{changeset}"));
		aboutPane.Rows.Add(new SettingsPanelButtonRowData("Account", "Log Out", onLogoutClicked));
		// This row must stay the third row of the about pane, because onChangeAccountNameClicked
		// reaches it as Rows[2].
		aboutPane.Rows.Add(new SettingsPanelTextInputRowData(ProfileManager.Profile.AccountName, 20, "Change Player Name", onChangeAccountNameClicked) { Label = "Player Name" });
		aboutPane.Rows.Add(new SettingsPanelTextInputRowData("Enter a code", 32, "Redeem Code", onRedeemCodeClicked) { Label = "Code" });
		// BuildTabs needs all four panes. SelectTab(-1) clears any highlight, and the coroutine
		// shows the General pane on the next frame.
		BuildTabs();
		SelectTab(-1);
		StartCoroutine(WaitOneFrame(0));
	}

	private void onOkClicked(GameObject go)
	{
		StartCoroutine(WaitBeforeClose());
	}

	/// <summary>
	/// Saves immediately, then waits 0.2 seconds.
	/// </summary>
	private IEnumerator WaitBeforeClose()
	{
		DeferredSave();
		yield return new WaitForSeconds(0.2f);
	}

	private void onApplyClicked(GameObject go)
	{
		Save();
	}

	/// <summary>
	/// If anything is unsaved, asks for confirmation first. On OK, the Settings navigation is
	/// dispatched closed and then open. Without pending changes the screen simply closes. Either
	/// way, a pause screen in the scene, if there is one, is told that settings closed.
	/// </summary>
	private void onCloseClicked(GameObject go)
	{
		if (CheckForChanges())
		{
			SimpleDialogData simpleDialogData = new SimpleDialogData();
			simpleDialogData.TitleText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CONFIRM_CANCEL_HEADER);
			simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CONFIRM_CANCEL_DETAILS);
			simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CANCEL_OK);
			simpleDialogData.CancelButtonText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CANCEL_NO);
			simpleDialogData.Callback = delegate(SimpleDialogDismissedType type)
			{
				if (type == SimpleDialogDismissedType.OK)
				{
					NavigationSignal.Dispatch(NavigableType.Settings, false);
					NavigationSignal.Dispatch(NavigableType.Settings, true);
					CheckAndCallbackToPauseMenu();
				}
			};
			popup.Dispatch(simpleDialogData, true);
		}
		else
		{
			NavigationSignal.Dispatch(NavigableType.Settings, false);
			CheckAndCallbackToPauseMenu();
		}
	}

	private void CheckAndCallbackToPauseMenu()
	{
		UI_PauseScreen uI_PauseScreen = UnityEngine.Object.FindObjectOfType<UI_PauseScreen>();
		if (uI_PauseScreen != null)
		{
			uI_PauseScreen.SettingsClosed();
		}
	}

	/// <summary>
	/// Scans every pane, not only the visible one. Apply is enabled only if some row IsChanged.
	/// Cancel is also enabled during a game session even with no changes. The return value is
	/// whether Apply ended up enabled.
	/// </summary>
	private bool CheckForChanges()
	{
		ApplyButton.isEnabled = false;
		CancelButton.isEnabled = GameSession.Instance != null;
		foreach (SettingsPaneData setting in settings)
		{
			foreach (SettingsPanelRowData row in setting.Rows)
			{
				if (row.IsChanged)
				{
					ApplyButton.isEnabled = true;
					CancelButton.isEnabled = true;
				}
			}
		}
		return ApplyButton.isEnabled;
	}

	/// <summary>
	/// Writes only the changed rows, then saves the profile, refreshes input, applies graphics
	/// settings and refocuses the mouse, in that order. SelectTab ignores a repeated index, so it
	/// is called with -2 first to force a rebuild. For example, with tab 1 shown: -2 unhighlights
	/// tab 1, then 1 highlights it and rebuilds its rows.
	/// </summary>
	private void DeferredSave()
	{
		if (!CheckForChanges())
		{
			return;
		}
		foreach (SettingsPaneData setting in settings)
		{
			foreach (SettingsPanelRowData row in setting.Rows)
			{
				if (row.IsChanged)
				{
					row.Save();
				}
			}
		}
		ProfileManager.SaveSettings(null);
		InputManager.UpdateInputSettings();
		GameOptionsManager.ApplySettings();
		RefocusMouse();
		int tabIndex = lastTabIndex;
		SelectTab(-2);
		SelectTab(tabIndex);
		// Recomputes the button states once the rows have been saved.
		CheckForChanges();
	}

	private void RefocusMouse()
	{
		StartCoroutine(WaitForFrame());
	}

	/// <summary>
	/// Unlocks the cursor for one frame, then confines it to the window again.
	/// </summary>
	private IEnumerator WaitForFrame()
	{
		Cursor.lockState = CursorLockMode.None;
		yield return null;
		Cursor.lockState = CursorLockMode.Confined;
	}

	private void Save()
	{
		StartCoroutine(WaitBeforeSave());
	}

	/// <summary>
	/// Waits 0.05 seconds before writing the changes.
	/// </summary>
	private IEnumerator WaitBeforeSave()
	{
		yield return new WaitForSeconds(0.05f);
		DeferredSave();
	}

	/// <summary>
	/// Reverts only the rows that report a change. It returns early when nothing is pending.
	/// </summary>
	private void Revert()
	{
		if (!CheckForChanges())
		{
			return;
		}
		foreach (SettingsPaneData setting in settings)
		{
			foreach (SettingsPanelRowData row in setting.Rows)
			{
				if (row.IsChanged)
				{
					row.Revert();
				}
			}
		}
	}

	/// <summary>
	/// Labels the four tab buttons with the first four pane names. Fewer than four panes would
	/// throw.
	/// </summary>
	private void BuildTabs()
	{
		string[] array = settings.Select((SettingsPaneData p) => p.Name).ToArray();
		GeneralButton.SetText(array[0], true);
		ControlsButton.SetText(array[1], true);
		AudioButton.SetText(array[2], true);
		AccountButton.SetText(array[3], true);
	}

	/// <summary>
	/// Finds the clicked button's position in tabButtons. The current pane is cleared right away,
	/// and the new one is built on the next frame.
	/// </summary>
	private void onTabClicked(GameObject go)
	{
		int index = tabButtons.IndexOf(go.GetComponent<UIButtonState>());
		SelectTab(-1);
		StartCoroutine(WaitOneFrame(index));
	}

	private IEnumerator WaitOneFrame(int index)
	{
		yield return null;
		SelectTab(index);
	}

	/// <summary>
	/// Does nothing when the index is unchanged. A negative index removes the highlight without
	/// building rows. Any other index must be valid for both tabButtons and settings.
	/// </summary>
	private void SelectTab(int tabIndex)
	{
		if (lastTabIndex != tabIndex)
		{
			if (lastTabIndex > -1)
			{
				tabButtons[lastTabIndex].SetHightlighted(false);
			}
			lastTabIndex = tabIndex;
			if (lastTabIndex > -1)
			{
				tabButtons[lastTabIndex].SetHightlighted(true);
				List<SettingsPanelRowData> data = settings[lastTabIndex].Rows;
				BuildPanel(data);
			}
		}
	}

	/// <summary>
	/// Tears down the current row objects, unregistering each one from its data before destroying
	/// it. It then creates one row per data item. Row n sits at y = -n * rowHeight, so the third
	/// row (n = 2) is at -1.2. Finally it forces a reposition and resets the draggable panel.
	/// </summary>
	private void BuildPanel(List<SettingsPanelRowData> data)
	{
		foreach (UI_SettingsPanelRow row in Rows)
		{
			row.Data.UnRegisterRow();
			row.transform.SetLocalPosition(float.NaN, 0f, float.NaN);
			UnityEngine.Object.DestroyImmediate(row.gameObject);
		}
		Rows.Clear();
		foreach (SettingsPanelRowData datum in data)
		{
			UI_SettingsPanelRow row = GetRow(datum.Type);
			row.transform.SetLocalPosition(float.NaN, rowHeight * (float)(-Rows.Count), float.NaN);
			row.Apply(datum);
			Rows.Add(row);
		}
		SettingsRowLabel.repositionNow = true;
		RowsDraggablePanel.ResetPosition();
	}

	private UI_SettingsPanelRow GetRow(SettingsPanelRowType type)
	{
		UI_SettingsPanelRow uI_SettingsPanelRow = new UI_SettingsPanelRow();
		if (uI_SettingsPanelRow == null)
		{
			uI_SettingsPanelRow = TitleRowTemplate;
			switch (type)
			{
			case SettingsPanelRowType.SubTitle:
				uI_SettingsPanelRow = SubTitleRowTemplate;
				break;
			case SettingsPanelRowType.Slider:
				uI_SettingsPanelRow = SliderRowTemplate;
				break;
			case SettingsPanelRowType.Checkbox:
				uI_SettingsPanelRow = CheckboxRowTemplate;
				break;
			case SettingsPanelRowType.Button:
				uI_SettingsPanelRow = ButtonRowTemplate;
				break;
			case SettingsPanelRowType.TextInput:
				uI_SettingsPanelRow = TextInputRowTemplate;
				break;
			case SettingsPanelRowType.KeyBind:
				uI_SettingsPanelRow = KeyBindRowTemplate;
				break;
			case SettingsPanelRowType.DropDown:
				uI_SettingsPanelRow = DropDownRowTemplate;
				break;
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(uI_SettingsPanelRow.gameObject);
			gameObject.AttachToParent(SettingsRowLabel.gameObject);
			uI_SettingsPanelRow = gameObject.GetComponent<UI_SettingsPanelRow>();
		}
		else
		{
			NGUITools.SetActive(uI_SettingsPanelRow.gameObject, state: true);
		}
		return uI_SettingsPanelRow;
	}

	/// <summary>
	/// During a game session the cancel button gets the localized "no" text. Otherwise it reads
	/// "Revert".
	/// </summary>
	private void Localize()
	{
		if (GameSession.Instance != null)
		{
			CancelButton.SetText(LocDataManager.GetString(Twitch.LocStrings.OPTION_CANCEL_NO), true);
		}
		else
		{
			CancelButton.SetText("Revert", true);
		}
		ApplyButton.SetText(LocDataManager.GetString(Twitch.LocStrings.APPLY_OPTIONS), true);
	}

	/// <summary>
	/// Closes the capture popup, then scans keyBinds. It finds the row for keyBind and the key
	/// currently in the chosen slot, and the last row that already holds keyCode in either slot. A
	/// clash within the same bind swaps its two slots, and choosing the same slot again changes
	/// nothing. A free key is simply assigned. A clash with another bind stores the pending swap
	/// and asks the user. In that case the method returns before refreshing, and
	/// onSwapKeyBindsDialogClosed finishes the work.
	/// </summary>
	private void onKeyBindingCallback(KeyBind keyBind, int slot, KeyCode keyCode)
	{
		Debug.Log("ui settings panel on key binding callback. calling popusignal with false!");
		popup.Dispatch(new SimpleDialogData(), false);
		SettingsPanelKeyBindRowData settingsPanelKeyBindRowData = null;
		int otherSlot = 0;
		KeyCode oldKeyCode = KeyCode.None;
		foreach (SettingsPanelKeyBindRowData row in keyBinds)
		{
			if (row.Id == keyBind.Id)
			{
				dataGettingNewKey = row;
				oldKeyCode = ((slot == 0) ? row.Key1Code : row.Key2Code);
			}
			if (row.Key1Code == keyCode || row.Key2Code == keyCode)
			{
				settingsPanelKeyBindRowData = row;
				// 0 when the clashing key is in the first slot, otherwise 1.
				otherSlot = ((row.Key1Code == keyCode) ? 0 : 1);
			}
		}
		if (settingsPanelKeyBindRowData != null && settingsPanelKeyBindRowData.Id == keyBind.Id)
		{
			if (otherSlot != slot)
			{
				if (slot == 0)
				{
					settingsPanelKeyBindRowData.Key1Code = keyCode;
					settingsPanelKeyBindRowData.Key2Code = oldKeyCode;
				}
				else
				{
					settingsPanelKeyBindRowData.Key1Code = oldKeyCode;
					settingsPanelKeyBindRowData.Key2Code = keyCode;
				}
			}
		}
		else if (settingsPanelKeyBindRowData == null)
		{
			if (slot == 0)
			{
				dataGettingNewKey.Key1Code = keyCode;
			}
			else
			{
				dataGettingNewKey.Key2Code = keyCode;
			}
		}
		else
		{
			string text = LocDataManager.FormatString(Twitch.LocStrings.OPTION_KEYBIND_CONFLICT_BODY, new object[3]
			{
				InputManager.GetPrettyKeyCodeName(keyCode),
				keyBind.KeyName + "-" + LocDataManager.GetString(Twitch.LocStrings.KEY) + " " + (slot + 1),
				settingsPanelKeyBindRowData.KeyBind.KeyName + "-" + LocDataManager.GetString(Twitch.LocStrings.KEY) + " " + (otherSlot + 1)
			});
			// Warns when the swap would leave the other bind with no key: the slot being filled is
			// empty, so the other bind would receive None, and its remaining slot (for example, (1
			// + 1) % 2 = 0) is also empty.
			if (keyBind.GetKeyCode(slot) == KeyCode.None && settingsPanelKeyBindRowData.KeyBind.GetKeyCode((otherSlot + 1) % 2) == KeyCode.None)
			{
				text = text + "\n\n" + LocDataManager.FormatString(Twitch.LocStrings.OPTION_KEYBIND_UNBOUND_WARNING, settingsPanelKeyBindRowData.Id);
			}
			text = text + "\n\n" + LocDataManager.GetString(Twitch.LocStrings.OPTION_KEYBIND_SWAP_QUESTION);
			dataGettingOldKey = settingsPanelKeyBindRowData;
			oldSlot = otherSlot;
			newSlot = slot;
			newKeyCode = keyCode;
			SimpleDialogData simpleDialogData = new SimpleDialogData();
			simpleDialogData.TitleText = LocDataManager.GetString(Twitch.LocStrings.OPTION_KEYBIND_CONFLICT_TITLE);
			simpleDialogData.BodyText = text;
			simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.SWAP);
			simpleDialogData.CancelButtonText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CANCEL_NO);
			simpleDialogData.ShowCloseButton = true;
			simpleDialogData.Callback = onSwapKeyBindsDialogClosed;
			popup.Dispatch(simpleDialogData, true);
			return;
		}
		// Refreshes every key-bind row after a direct assignment or a swap within the same bind.
		foreach (SettingsPanelKeyBindRowData keyBind3 in keyBinds)
		{
			keyBind3.Update(false);
		}
		CheckForChanges();
	}

	private void onClickToBind(SimpleDialogData data)
	{
		data.ShowCloseButton = true;
		popup.Dispatch(data, true);
	}

	private void onEscapePressed()
	{
		popup.Dispatch(new SimpleDialogData(), false);
	}

	/// <summary>
	/// On OK, reads the key in the new slot before overwriting it, puts the pressed key there, and
	/// gives the old key to the clashing bind's slot. For example, if A's slot 0 holds Space and
	/// B's slot 0 holds E, pressing E for A gives A E and B Space. Cancel or close changes nothing.
	/// </summary>
	private void onSwapKeyBindsDialogClosed(SimpleDialogDismissedType type)
	{
		if (type == SimpleDialogDismissedType.OK)
		{
			KeyCode keycode = (newSlot == 0) ? dataGettingNewKey.Key1Code : dataGettingNewKey.Key2Code;
			if (newSlot == 0)
			{
				dataGettingNewKey.Key1Code = newKeyCode;
			}
			else
			{
				dataGettingNewKey.Key2Code = newKeyCode;
			}
			if (oldSlot == 0)
			{
				dataGettingOldKey.Key1Code = keycode;
			}
			else
			{
				dataGettingOldKey.Key2Code = keycode;
			}
			foreach (SettingsPanelKeyBindRowData keyBind in keyBinds)
			{
				keyBind.Update(false);
			}
			CheckForChanges();
		}
	}

	/// <summary>
	/// After confirmation, resets every binding in InputManager and refreshes the rows with
	/// Update(true), where edits use Update(false). CheckForChanges then reflects the reset.
	/// </summary>
	private void onResetKeyBindsClicked(GameObject go)
	{
		SimpleDialogData simpleDialogData = new SimpleDialogData();
		simpleDialogData.TitleText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CONFIRM_KEYBIND_RESET_TITLE);
		simpleDialogData.BodyText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CONFIRM_RESET_BODY);
		simpleDialogData.OkButtonText = LocDataManager.GetString(Twitch.LocStrings.OPTION_CANCEL_OK);
		simpleDialogData.CancelButtonText = LocDataManager.GetString(Twitch.LocStrings.Cancel);
		simpleDialogData.Callback = delegate(SimpleDialogDismissedType type)
		{
			if (type == SimpleDialogDismissedType.OK)
			{
				InputManager.ResetKeyBindings(KeyCategory.All);
				foreach (SettingsPanelKeyBindRowData keyBind in keyBinds)
				{
					keyBind.Update(true);
				}
				CheckForChanges();
			}
		};
		popup.Dispatch(simpleDialogData, true);
	}
}
