using System;
using System.Linq;
using Twitch;
using UnityEngine;
using UI;
using System.Collections.Generic;

public partial class UI_GunRange
{
	public TextMeshField AccuracyField;
	public UIAnchor BottomAnchor;
	public UISlicedSprite CameraPanelBackground;
	public UISlicedSprite CameraPanelBorder;
	public UISlicedSprite CameraPanelHeader;
	public TextMeshField HeadShotsField;
	public bool isKeyUIVisible;
	public bool isLargeTarget;
	public bool isRangeUIVisible;
	public TextMeshField MissesField;
	public TextMeshField NutShotsField;
	public TextMeshField PlayerHitsField;
	public UISlicedSprite RecentShotsBackground;
	public TextMeshField RecentShotsHeaderField;
	public GameObject RecentShotsPanel;
	public RenderTexture renderTexture;
	/// <summary>
	/// Not initialized, unlike the recent-shot lists, so it is null until assigned.
	/// </summary>
	public List<string> scores;
	public TextMeshField ShotsFiredField;
	public TextMeshField TargetDistanceField;
	public TextMeshField TargetHitsField;
	public UITexture TargetTexture;
	public bool targettingDummy;
	public TextMeshField TimeToKillField;
	public UIAnchor TopLeftAnchor;
	public UIAnchor TopRightAnchor;
	public bool unlimitedAmmo;
	/// <summary>
	/// Both lists start empty, and nothing here keeps RecentShotFields and RecentShotLines the same
	/// length.
	/// </summary>
	public List<TextMeshField> RecentShotFields = new List<TextMeshField>();
	public List<UISlicedSprite> RecentShotLines = new List<UISlicedSprite>();
	/// <summary>
	/// MaxScores, largeTargetSize and smallTargetSize are 0 until assigned.
	/// </summary>
	public int MaxScores;
	public int largeTargetSize;
	public int smallTargetSize;
	public UISprite UnlimitedAmmoHighlight;
}
