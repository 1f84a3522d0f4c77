using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UI;
using Twitch;

public partial class UI_AwardNotifications
{
	public float bottomSpace;
	public int coinStart;
	public Texture FlagIcon;
	public Texture KillIcon;
	public Texture LogoIcon;
	public Texture PwnIcon;
	public int totalCoins;
	public int totalXp;
	public int xpStart;
}
