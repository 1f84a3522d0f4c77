using System;
using Twitch;
using UnityEngine;

public partial class HitFXSystem
{
	public static HitFXSystem singleton;
}
