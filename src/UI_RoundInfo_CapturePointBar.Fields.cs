using UnityEngine;
using Twitch;

public partial class UI_RoundInfo_CapturePointBar
{
	public UISlicedSprite enemyProgressBar;
	public UISlicedSprite friendlyProgressBar;
	public bool isInCapturePoint;
	public bool isVisible;
	public UISlicedSprite neutralProgressBar;
	/// <summary>
	/// Static and not readonly, so one path is shared by all instances, is null until assigned, and
	/// can be written by any code.
	/// </summary>
	public static string PrefabPath;
	public UIPanel progressBarPanel;
	public float progressBarWidth;
	public UISlicedSprite progressBG;
	public TextMesh progressLabel;
	public Renderer progressLabelRenderer;
	public GameSession Session;
}
