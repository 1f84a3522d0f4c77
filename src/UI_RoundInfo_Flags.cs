/*
 * Shows both teams' flag icons and a carrying-flag marker. Update maps the team A and B flags to
 * friendly and enemy from the local side, then UpdateFlagStates sets the sprites and makes any
 * flag that is not Owned blink.
 */
using UnityEngine;
using Twitch;

public partial class UI_RoundInfo_Flags : MonoBehaviour {
	static UI_RoundInfo_Flags() {
		PrefabPath = "Prefabs/UI/GameSession/RoundInfo/Flags";
	}
	
	public bool				IsVisible												{
		get { return isVisible; }
		set {
			if (isVisible == value) {
				return;
			}
			isVisible = value;
			enabled = isVisible;
			NGUITools.SetActive(gameObject, isVisible);
			// Reapplies the cached states so showing the panel restores the last known flags.
			if (isVisible) {
				friendlyFlag.enabled = showFlagStates;
				friendlyFlagOutline.enabled = showFlagStates;
				enemyFlag.enabled = showFlagStates;
				enemyFlagOutline.enabled = showFlagStates;
				carryingFlag.enabled = isCarryingFlag;
			}
		}
	}
	
	private void Awake() {
		Session = GameSession.Instance;
		
		friendlyFlag = transform.Find("BlueFlag").GetComponent<UISprite>();
		friendlyFlagOutline = transform.Find("BlueFlagOutline").GetComponent<UISprite>();
		enemyFlag = transform.Find("RedFlag").GetComponent<UISprite>();
		enemyFlagOutline = transform.Find("RedFlagOutline").GetComponent<UISprite>();
		
		carryingFlag = transform.Find("CarryingFlag").GetComponent<UITexture>();
		
		UpdateFlagStates();
	}
	
	private void Update() {
		if (Session != null && Session.LocalPlayer != null) {
			// Flag states are read only when both team flags exist.
			showFlagStates = (Session.TeamAFlag != null) && (Session.TeamBFlag != null);
			if (showFlagStates) {
				// If team A is the enemy, the local side's flag is team B's.
				friendlyFlagState = Session.IsEnemyTeam(TwitchTeams.TeamA)
								  ? Session.TeamBFlag.FlagState
								  : Session.TeamAFlag.FlagState;
				enemyFlagState = Session.IsEnemyTeam(TwitchTeams.TeamA)
							   ? Session.TeamAFlag.FlagState
							   : Session.TeamBFlag.FlagState;
			}
		} else {
			showFlagStates = false;
		}
		
		UpdateFlagStates();
	}
	
	public void UpdateFlagStates() {
		friendlyFlag.enabled = showFlagStates;
		friendlyFlagOutline.enabled = showFlagStates;
		enemyFlag.enabled = showFlagStates;
		enemyFlagOutline.enabled = showFlagStates;
		
		if (friendlyFlagState != CTFFlagState.Owned) {
			// Blinks once per second: whole seconds 4 and 6 show the flag, 5 hides it. This
			// replaces the enabled value set above.
			friendlyFlag.enabled = ((int)Time.time % 2 == 0);
		}
		if (enemyFlagState != CTFFlagState.Owned) {
			enemyFlag.enabled = ((int)Time.time % 2 == 0);
		}
	}
	
	public void SetCarryingFlag( bool carrying ) {
		isCarryingFlag = carrying;
		// The marker shows only while the panel is visible.
		carryingFlag.enabled = isVisible && isCarryingFlag;
	}
}
