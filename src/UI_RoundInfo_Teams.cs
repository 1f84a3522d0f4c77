/*
 * Shows the two team scores each frame, placing the local player's team on the friendly side.
 */
using UnityEngine;
using Twitch;

public partial class UI_RoundInfo_Teams : MonoBehaviour {
	static UI_RoundInfo_Teams() {
		PrefabPath = "Prefabs/UI/GameSession/RoundInfo/Teams";
	}
	
	public bool				IsVisible												{
		get { return isVisible; }
		set {
			if (isVisible == value) {
				return;
			}
			isVisible = value;
			enabled = isVisible;
			// Hiding also disables the component, so scores stop updating until it is shown again.
			NGUITools.SetActive(gameObject, isVisible);
		}
	}
	
	private void Awake() {
		friendlyScoreTextField = transform.Find("BlueText").GetComponent<TextMesh>();
		friendlyScoreTextRenderer = transform.Find("BlueText").GetComponent<Renderer>();
		enemyScoreTextField = transform.Find("RedText").GetComponent<TextMesh>();
		enemyScoreTextRenderer = transform.Find("RedText").GetComponent<Renderer>();
		
		friendlyScoreBG = transform.Find("BlueBackground").GetComponent<UISlicedSprite>();
		enemyScoreBG = transform.Find("RedBackground").GetComponent<UISlicedSprite>();
	}
	
	private void Update() {
		if (GameSession.Instance == null || GameSession.Instance.ScoreboardData == null) {
			return;
		}
		
		if (LocalPlayer.Instance == null) {
			// With no local player, team A is shown as friendly.
			friendlyScoreTextField.text = GameSession.Instance.ScoreboardData.TeamAScore.ToString();
			enemyScoreTextField.text = GameSession.Instance.ScoreboardData.TeamBScore.ToString();
			return;
		}
		
		if (LocalPlayer.Instance.Team == TwitchTeams.TeamA) {
			friendlyScoreTextField.text = GameSession.Instance.ScoreboardData.TeamAScore.ToString();
			enemyScoreTextField.text = GameSession.Instance.ScoreboardData.TeamBScore.ToString();
		} else {
			friendlyScoreTextField.text = GameSession.Instance.ScoreboardData.TeamBScore.ToString();
			enemyScoreTextField.text = GameSession.Instance.ScoreboardData.TeamAScore.ToString();
		}
	}
}
