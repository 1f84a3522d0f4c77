using UnityEngine;
using Twitch;

public partial class UI_RoundInfo_Teams
{
	public UISlicedSprite enemyScoreBG;
	public TextMesh enemyScoreTextField;
	public Renderer enemyScoreTextRenderer;
	public UISlicedSprite friendlyScoreBG;
	public TextMesh friendlyScoreTextField;
	public Renderer friendlyScoreTextRenderer;
	public bool isVisible;
	/// <summary>
	/// Static, so it is shared by all instances and null until assigned.
	/// </summary>
	public static string PrefabPath;
}
