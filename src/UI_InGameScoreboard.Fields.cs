using System;
using System.Linq;
using Twitch;
using UnityEngine;
using System.Collections.Generic;

public partial class UI_InGameScoreboard
{
	public UI_ScoreboardPane TopPane;
	public UI_ScoreboardPane bottomPane;
	public float CategoryCharMultiplier;
	public float CategoryExtraPadding;
	/// <summary>
	/// Null until assigned, since no list is created here.
	/// </summary>
	public List<Tuple3<ScoreboardProperty, string, float>> displayedFields;
	public float PanePadding;
}
