using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UI;
using Twitch;

public partial class UI_AwardNotifications
{
	public AwardNotification template;
	public UIAnchor bottomAnchor;
	public TextMeshField totalCoinField;
	public TextMeshField totalCoinLabel;
	public TextMeshField totalXPField;
	public TextMeshField totalXPLabel;
	public float bottomSpace;
	public int coinStart;
	public Texture FlagIcon;
	public Texture KillIcon;
	public Texture LogoIcon;
	public Texture PwnIcon;
	/// <summary>
	/// Totals and start values are ints, so unchecked arithmetic past 2,147,483,647 wraps to
	/// negative.
	/// </summary>
	public int totalCoins;
	public int totalXp;
	public int xpStart;
}
