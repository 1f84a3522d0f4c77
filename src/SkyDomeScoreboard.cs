/*
 * Shows the current leader's name, kills and deaths on an in-world scoreboard. Start finds the
 * child text objects by name, blanks them, sets localized upper-case labels and subscribes
 * HandleScoreChanged to the session's score changes. Each change then rewrites the board from the
 * top player.
 */
using TMPro;
using Twitch;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
[RequireComponent(typeof(MeshRenderer))]
public partial class SkyDomeScoreboard : MonoBehaviour
{
	private void Start()
	{
		// Each child must exist under these exact names; otherwise Find returns null and the
		// GetComponent call throws.
		this.leaderTextMesh = base.transform.Find("Leader").GetComponent<TextMeshPro>();
		this.killsTextMesh = base.transform.Find("Kills").GetComponent<TextMesh>();
		this.deathsTextMesh = base.transform.Find("Deaths").GetComponent<TextMesh>();
		this.killsLabelText = base.transform.Find("KillsLabel").GetComponent<UITextField>();
		this.deathsLabelText = base.transform.Find("DeathsLabel").GetComponent<UITextField>();
		this.leaderTextMesh.text = string.Empty;
		this.killsTextMesh.text = string.Empty;
		this.deathsTextMesh.text = string.Empty;
		this.killsLabelText.text = LocDataManager.GetString(LocStrings.STAT_KILLS).ToUpper();
		this.deathsLabelText.text = LocDataManager.GetString(LocStrings.STAT_DEATHS).ToUpper();
		// Without a session or scoreboard data at Start, no handler is subscribed and the board
		// stays blank.
		if (GameSession.Instance != null && GameSession.Instance.ScoreboardData != null)
		{
			GameSession.Instance.ScoreboardData.OnScoreChanged += this.HandleScoreChanged;
		}
	}

	public void HandleScoreChanged()
	{
		ScoreboardData.PlayerScore topPlayer = GameSession.Instance.ScoreboardData.GetTopPlayer();
		if (topPlayer == null)
		{
			// With no top player, the previous values stay on the board.
			return;
		}
		this.killsTextMesh.text = topPlayer.Kills.ToString();
		this.deathsTextMesh.text = topPlayer.Deaths.ToString();
		// The name falls back to "None" when the leader is neither the local player nor a known
		// remote player.
		string accountName = "None";
		if (LocalPlayer.Instance != null && topPlayer.PlayerId == LocalPlayer.Instance.ServerId)
		{
			accountName = LocalPlayer.Instance.AccountName;
		}
		else
		{
			RemotePlayer remotePlayer;
			if (GameSession.Instance.RemotePlayers.TryGetValue(topPlayer.PlayerId, out remotePlayer))
			{
				accountName = remotePlayer.AccountName;
			}
		}
		this.leaderTextMesh.text = LocDataManager.FormatString(LocStrings.LEADER, new object[]
		{
			accountName
		});
	}
}
