using System;
using UnityEngine;

public partial class TowerTopbarTimer
{
	public AwardBannerPanel IncomingWaveBanner;
	public AwardBannerPanel WaveClearedBanner;
	public TMPro.TextMeshProUGUI nrOfWavesText;
	public TMPro.TextMeshProUGUI nrOfBotsText;
	public TMPro.TextMeshProUGUI healthText;
	public UIFillAmount botCountCircle;
	public UIFillAmount homeBaseCircle;
	public Transform homeBaseIconRoot;
	public UIGradient homeBaseIconMainGradient;
	public UIGradient homeBaseIconBGGradient;
	public AnimationCurve homeBaseIconAnimScaleCurve;
	public AnimationCurve homeBaseIconAnimColorCurve;
	public Color mainFrom;
	public Color mainTo;
	public Color bgFrom;
	public Color bgTo;
	/// <summary>
	/// Separate ids, so the colour tween and the scale tween are tracked independently.
	/// </summary>
	public int colorTweenId;
	public int scaleTweenId;
}
