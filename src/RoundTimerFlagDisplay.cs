/*
 * Each frame, lights the friendly and enemy flag icons while their flag is home and blinks them
 * otherwise; SetCarryingFlag toggles a carrying indicator.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Twitch;

public partial class RoundTimerFlagDisplay : MonoBehaviour
{
	private void Awake()
	{
		SetCarryingFlag(false);
	}

	private void Update()
	{
		if (GameSession.Instance != null && GameSession.Instance.LocalPlayer != null)
		{
			// Team A's flag counts as friendly when team B is the enemy; without a session or
			// local player, the previous states are kept.
			friendlyFlagState = (GameSession.Instance.IsEnemyTeam(TwitchTeams.B) ? GameSession.Instance.TeamAFlag.FlagState : GameSession.Instance.TeamBFlag.FlagState);
			enemyFlagState = (GameSession.Instance.IsEnemyTeam(TwitchTeams.B) ? GameSession.Instance.TeamBFlag.FlagState : GameSession.Instance.TeamAFlag.FlagState);
		}
		UpdateFlagState(friendlyFlagState, blueFlag, onBlueColor, ref friendlyFlagIconState);
		UpdateFlagState(enemyFlagState, redFlag, onRedColor, ref enemyFlagIconState);
	}

	private void UpdateFlagState(CTFFlagState flag, Image flagIcon, Color onColor, ref bool toggle)
	{
		bool iconOn = true;
		if (flag != CTFFlagState.Home)
		{
			// The icon blinks once per second. For example, Time.time 1.3 gives 2, so the icon is
			// on, and 1.6 gives 3, so it is off.
			iconOn = ((int)(Time.time * 2f) % 2 == 0);
		}
		if (iconOn != toggle)
		{
			flagIcon.color = ((!iconOn) ? offColor : onColor);
			toggle = iconOn;
		}
	}

	public void SetCarryingFlag(bool state)
	{
		carryingFlag.SetActive(state);
	}
}
