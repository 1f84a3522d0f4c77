using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;

public partial class UI_DailyRewardPopup
{
	public float buttonOffsetY;
	public Texture CoinIcon;
	public Texture CreditIcon;
	public GameObject RewardTemplate;
	public float rowHeight;
	public float rowOffsetY;
	public float titleOffsetY;
}
