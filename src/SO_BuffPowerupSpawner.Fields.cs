using Twitch;
using UnityEngine;

public partial class SO_BuffPowerupSpawner
{
	public string BuffName;
}
