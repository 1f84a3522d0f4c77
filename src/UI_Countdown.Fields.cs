using UnityEngine;
using Twitch;

public partial class UI_Countdown
{
	public float countDownTime;
	public GUIText TimeShadow;
	public float timeShown;
	public GUIText TimeText;
	public GUIText TitleText;
	public GUIText TitleTextShadow;
}
