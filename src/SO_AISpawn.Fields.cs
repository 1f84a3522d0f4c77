using Twitch;
using UnityEngine;

public partial class SO_AISpawn
{
	public bool UseInAI;
}
