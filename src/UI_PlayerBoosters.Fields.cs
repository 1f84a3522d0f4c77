using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class UI_PlayerBoosters
{
	public Dictionary<BoosterCategories, UI_PlayerBoosters.InternalBoosterDisplay> boosterDisplays;
	public GameObject BoosterTemplate;
	public float BoosterWidth;
}
