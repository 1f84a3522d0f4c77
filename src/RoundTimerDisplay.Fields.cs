using IxroNix;
using Twitch;
using Twitch.DataContracts.GameServer;
using TMPro;
using UnityEngine;

public partial class RoundTimerDisplay
{
	public int secondsToPlayEndCountdownTick;
	public int secondsToPlayStartCountdownTick;
	public TowerTopbarTimer towerDefenseTopBarTimer;
}
