/*
 * Pause menu with resume, settings and quit buttons. OnGameSession wires the click handlers and
 * fills the title texts from the current GameSession.Instance. Each handler ignores clicks until
 * DelayAfterSettingsScreen seconds after the screen last became visible. Quitting may first ask
 * for confirmation through a popup sent on PopupSignal, depending on the session type and tutorial
 * state.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/UI/GameSession/UI_PauseScreen")]
public partial class UI_PauseScreen : Navigable
{
	public UI_PauseScreen()
	{
		this.DelayAfterSettingsScreen = 0.2f;
		this.CenterButtonHeight = 82f;
		this.PopupSignal = new Signal<IPopupData, bool>();
		this.buttons = new Dictionary<GameObject, Action<GameObject>>();
	}

	protected override void OnVisible(bool value)
	{
		if (value)
		{
			this.timeWentVisible = Time.time;
		}
		if (this.OnVisibiltyChanged != null)
		{
			this.OnVisibiltyChanged();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Set one second ahead, so before the first OnVisible(true) clicks are ignored until 1.2 s
		// after Awake with the default delay.
		this.timeWentVisible = Time.time + 1f;
	}

	public void OnGameSession()
	{
		UIEventListener.Get(this.ResumeButton).onClick += this.HandleResumeButtonClicked;
		UIEventListener.Get(this.SettingsButton).onClick += this.HandleSettingsButtonClicked;
		UIEventListener.Get(this.QuitButton).onClick += this.HandleQuitButtonClicked;
		this.Localize();
	}

	private void HandleButtonClicked(GameObject go)
	{
		// The dictionary indexer throws for a button that has no registered action.
		Action<GameObject> action = this.buttons[go];
		action(go);
	}

	private void HandleResumeButtonClicked(GameObject go)
	{
		if (Time.time - this.timeWentVisible > this.DelayAfterSettingsScreen)
		{
			PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnReturnFromPause();
			// Resuming also closes the settings screen and shows the centre buttons again.
			this.NavigationSignal.Dispatch(NavigableType.Settings, false);
			this.CenterAnchor.SetActive(true);
		}
	}

	private void HandleSettingsButtonClicked(GameObject go)
	{
		if (Time.time - this.timeWentVisible > this.DelayAfterSettingsScreen)
		{
			Debug.Log("Toggling settings");
			this.NavigationSignal.Dispatch(NavigableType.Settings, true);
			UI_SettingsPanel ui_SettingsPanel = UnityEngine.Object.FindObjectOfType<UI_SettingsPanel>();
			// The panel is checked after the dispatch; if none is found, the centre buttons stay
			// visible.
			if (ui_SettingsPanel == null)
			{
				Debug.LogError("No settings panel found for manipulation");
				return;
			}
			this.CenterAnchor.gameObject.SetActive(false);
		}
	}

	public void SettingsClosed()
	{
		// Counterpart to the settings button, which hides the centre buttons.
		this.CenterAnchor.gameObject.SetActive(true);
	}

	private void HandleFullScreenButtonClicked(GameObject go)
	{
		GameOptionsManager.ToggleFullScreen();
	}

	private void HandleManageSessionButtonClicked(GameObject go)
	{
	}

	private void HandleQuitButtonClicked(GameObject go)
	{
		if (Time.time - this.timeWentVisible > this.DelayAfterSettingsScreen)
		{
			SimpleDialogData dialogData = new SimpleDialogData();
			// Offline tutorials confirm a forfeit and other offline sessions quit at once; online
			// sessions with a local player confirm a reset and forfeit, and otherwise quit at
			// once.
			if (GameSession.Instance is OfflineGameSession)
			{
				if (GameplayTutorialManager.Enabled)
				{
					dialogData.TitleText = LocDataManager.GetString(LocStrings.LeaveMatch);
					dialogData.BodyText = LocDataManager.GetString(LocStrings.ConfirmForfeit);
					dialogData.OkButtonText = LocDataManager.GetString(LocStrings.Yes);
					dialogData.CancelButtonText = LocDataManager.GetString(LocStrings.No);
					// Only the confirmed paths go through Quit, which also stores achievement
					// data; the direct paths call the session's Quit alone.
					dialogData.Callback = delegate(SimpleDialogDismissedType button)
					{
						if (button == SimpleDialogDismissedType.OK)
						{
							this.Quit();
						}
					};
					this.PopupSignal.Dispatch(dialogData, true);
				}
				else
				{
					GameSession.Instance.Quit();
				}
			}
			else if (LocalPlayer.Instance != null)
			{
				dialogData.TitleText = LocDataManager.GetString(LocStrings.LeaveMatch);
				dialogData.BodyText = LocDataManager.GetString(LocStrings.ConfirmResetMatch);
				dialogData.OkButtonText = LocDataManager.GetString(LocStrings.MatchResetAndForfeit);
				dialogData.CancelButtonText = LocDataManager.GetString(LocStrings.Cancel);
				dialogData.Callback = delegate(SimpleDialogDismissedType button)
				{
					if (button == SimpleDialogDismissedType.OK)
					{
						this.Quit();
					}
				};
				this.PopupSignal.Dispatch(dialogData, true);
			}
			else
			{
				GameSession.Instance.Quit();
			}
		}
	}

	private void Quit()
	{
		// Achievement data is stored before the session quits; afterwards the registered buttons
		// are disabled.
		SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.StoreData, null);
		GameSession.Instance.Quit();
		foreach (GameObject gameObject in this.buttons.Keys)
		{
			NGUITools.SetEnabled(gameObject, false);
		}
	}

	private void Localize()
	{
		this.pauseText.text = LocDataManager.GetString(LocStrings.Pause);
		// Subtitle reads "<game type> - <map name>".
		this.subText.text = GameSession.Instance.GameTypeDisplayName + " - " + GameSession.Instance.MapDefinition.DisplayName;
	}
}
