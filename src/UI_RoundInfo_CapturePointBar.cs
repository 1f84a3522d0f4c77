/*
 * Shows a capture progress bar while the local player stands inside a capture point. Each Update
 * scans the session's capture points and passes the first one containing the player to
 * SetCapturePointProgress, or null when there is none. That call records whether the player is
 * inside, refreshes the bar visibility, picks the neutral, friendly or enemy bar from the control
 * value and clips the panel to the progress. The IsVisible setter turns the component and
 * GameObject on or off, which also stops Update.
 */
using UnityEngine;
using Twitch;

public partial class UI_RoundInfo_CapturePointBar : MonoBehaviour {
	static UI_RoundInfo_CapturePointBar() {
		PrefabPath = "Prefabs/UI/GameSession/RoundInfo/CaptureBar";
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
			UpdateCapturePointProgressVisiblility();
		}
	}
	
	private void Awake() {
		Session = GameSession.Instance;
		
		progressBG = transform.Find("CaptureBackground").GetComponent<UISlicedSprite>();
		progressBarPanel = transform.Find("CaptureBarPanel").GetComponent<UIPanel>();
		friendlyProgressBar = transform.Find("CaptureBarPanel/BlueCaptureBar").GetComponent<UISlicedSprite>();
		enemyProgressBar = transform.Find("CaptureBarPanel/RedCaptureBar").GetComponent<UISlicedSprite>();
		neutralProgressBar = transform.Find("CaptureBarPanel/GreyCaptureBar").GetComponent<UISlicedSprite>();
		
		progressLabel = transform.Find("CaptureText").GetComponent<TextMesh>();
		progressLabelRenderer = transform.Find("CaptureText").GetComponent<Renderer>();
		
		// The full bar width is read once from the bar's scale and reused by SetBarWidth.
		progressBarWidth = friendlyProgressBar.transform.localScale.x;
		
		SetBarWidth(0f);
	}
	
	private void Update() {
		
		if (Session != null && Session.LocalPlayer != null && isVisible) {
			
			bool localPlayerInCapturePoint = false;
			foreach(SO_CapturePoint capturePoint in Session.CapturePoints.Values)
			{
				if(capturePoint.IsPointInside(Session.LocalPlayer.transform.position))
				{
					localPlayerInCapturePoint = true;
					SetCapturePointProgress(capturePoint);
					break;
				}
			}
			
			if(!localPlayerInCapturePoint)
			{
				SetCapturePointProgress(null);
			}
		}
	}
	
	private void SetCapturePointProgress(SO_CapturePoint capturePoint) {
		if (Session == null) {
			return;
		}
		
		isInCapturePoint = capturePoint != null;
		UpdateCapturePointProgressVisiblility();
		
		if (capturePoint != null) {
			
			// The sign of ControlValue shows which team is progressing: zero or below counts for
			// team A, above zero for team B. For example, -60 as team A is allied progress at 0.6.
			bool alliedProgress = (Session.LocalPlayer.Team == TwitchTeams.TeamA && capturePoint.ControlValue <= 0.0f)
									||
								  (Session.LocalPlayer.Team == TwitchTeams.TeamB && capturePoint.ControlValue > 0.0f);
			
			float percent = Mathf.Abs(capturePoint.ControlValue) / 100f;
			// Below 50 percent, only the grey bar shows. Each bar is gated on the background, so a
			// hidden HUD stays hidden.
			neutralProgressBar.enabled = percent < 0.5f && progressBG.enabled;
			friendlyProgressBar.enabled = percent >= 0.5f && alliedProgress && progressBG.enabled;
			enemyProgressBar.enabled = percent >= 0.5f && !alliedProgress && progressBG.enabled;
			SetBarWidth(percent);
			
			// Needs a display name of at least one character; its first letter is shown in upper
			// case.
			progressLabel.text = capturePoint.DisplayName.Substring(0, 1).ToUpper();
		}
	}
	
	private void SetBarWidth(float percent) {
		progressBarPanel.enabled = percent > 0f && progressBG.enabled;
		Vector4 clipRange = progressBarPanel.clipRange;
		// The clip width is twice the base width times the fraction: a width of 100 at 0.6 gives
		// 120.
		clipRange.z = 2f * progressBarWidth * percent;
		progressBarPanel.clipRange = clipRange;
	}

	private void UpdateCapturePointProgressVisiblility() {
		bool       playerAlive = LocalPlayer.Instance != null && !LocalPlayer.Instance.IsDead;
		
		// The bars need the HUD to be visible, the player to be inside a point and the local
		// player to be alive.
		bool hudVisible = isVisible && isInCapturePoint && playerAlive;
		
		progressBG.enabled = hudVisible;
		
		friendlyProgressBar.enabled = hudVisible;
		enemyProgressBar.enabled = hudVisible;
		
		progressLabelRenderer.enabled = hudVisible;

		progressBarPanel.enabled = hudVisible;
	}
}
