using System;
using System.Linq;
using Twitch;
using UnityEngine;
using System.Collections.Generic;

public partial class UI_InGameScoreboard
{
	public int CategoryCharMultiplier;
	public List<Tuple3<ScoreboardProperty, string, float>> displayedFields;
	public bool isVisible;
	public int PanePadding;
}
