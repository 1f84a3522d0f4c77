using TMPro;
using Twitch;
using UnityEngine;

public partial class SkyDomeScoreboard
{
	public UITextField deathsLabelText;
	/// <summary>
	/// Kills and deaths use legacy TextMesh, while the leader line is a TextMeshPro.
	/// </summary>
	public TextMesh deathsTextMesh;
	public UITextField killsLabelText;
	public TextMesh killsTextMesh;
	public TextMeshPro leaderTextMesh;
}
