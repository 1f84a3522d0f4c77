using System;
using System.Collections;
using ExitGames.Client.Photon;
using strange.extensions.context.api;
using Twitch;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ChatMessage = Twitch.DataContracts.ChatMessage;
using EventCode = Twitch.DataContracts.GameServer.EventCode;

public partial class SessionUI
{
	public UI_AmmoStats AmmoStatsGUI;
	public UI_AwardNotifications AwardNotificationGUI;
	public UI_PlayerBoosters BoostersGUI;
	public UI_Buffs BuffsGUI;
	public UI_CameraFlash CameraFlashGUI;
	public UI_Countdown countdownUI;
	public DeathScreen DeathScreen;
	public UI_WeaponDurabilityWarnings DurabilityWarningsGUI;
	public EndOfRoundScreen EndOfRoundScreen;
	public GameObject GUIContainer;
	public UI_KillNotifications KillNotificationsGUI;
	public Minimap minimap;
	public MinimapAlignment minimapAlignment;
	public UI_Element minimapFixedOverlay;
	public UI_NotificationBanner NotificationBannerGUI;
	public UI_PauseScreen PauseScreenGUI;
	public UI_PlayerStats PlayerStatsGUI;
	public UI_PowerupBar PowerupBarGUI;
	public UI_PwnographyNotification PwnographyNotificationGUI;
	public UI_PwnPicker PwnPickerGUI;
	public UI_PwnProgress PwnProgressGUI;
	public UI_RoundInfo RoundInfoGUI;
	public WeaponScopeOverlay ScopeOverlay;
	public UI_InGameScoreboard ScoreboardGUI;
	public UI_Terminator TerminatorGUI;
	public GameObject uiElementHUDRoot;
	public UI_Watermark WatermarkGUI;
}
