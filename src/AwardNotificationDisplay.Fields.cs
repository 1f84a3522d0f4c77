using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using IxroNix;
using Random = System.Random;

public partial class AwardNotificationDisplay
{
	public int currentNumDisplayed;
	public GameObjectCollection<AwardNotificationDisplayEntry> entriesCollection;
	public float stayTime;
	public AwardNotificationDisplayEntry defaultEntry;
	public AwardNotificationDisplayTotals totals;
	/// <summary>
	/// Starts empty, with at most one sprite per icon type because the dictionary keys are unique.
	/// </summary>
	public Dictionary<AwardNotificationIconType, Sprite> icons = new Dictionary<AwardNotificationIconType, Sprite>();
}
