using System;
using UnityEngine;

public partial class TowerTopbarTimer
{
	public int colorTweenId;
	public int scaleTweenId;
}
