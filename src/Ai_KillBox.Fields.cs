using UnityEngine;
using Twitch;
using ZALDATEC;

public partial class Ai_KillBox
{
	public bool InstantKill;
}
