using IxroNix;
using Twitch;
using Twitch.DataContracts.GameServer;
using TMPro;
using UnityEngine;

public partial class RoundTimerDisplay
{
	public UIGenericPanel bottomCountdown;
	public TextMeshProUGUI bottomCountdownText;
	public TextMeshProUGUI bottomCountdownTimer;
	public UIGenericPanel bottomExplorationMode;
	public TextMeshProUGUI bottomExplorationModeStatus;
	public UIGenericPanel bottomPanel;
	public UIFillAmount blueFill;
	public TextMeshProUGUI blueScore;
	public RoundTimerFlagDisplay ctf;
	public GameObject ffaGameRoot;
	public UIFillAmount redFill;
	public TextMeshProUGUI redScore;
	public int secondsToPlayEndCountdownTick;
	public int secondsToPlayStartCountdownTick;
	public GameObject teamGameRoot;
	public TextMeshProUGUI timer;
	public UIGenericPanel topPanel;
	public TowerTopbarTimer towerDefenseTopBarTimer;
	public GameObject towerGameRoot;
}
