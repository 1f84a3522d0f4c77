using System;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using System.Collections.Generic;

public partial class UI_ScoreboardPane
{
	public int rowSpacing;
}
