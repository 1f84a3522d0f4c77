using Twitch;
using UnityEngine;

public partial class SO_ArmorSpawner
{
	public int ArmorAmount;
}
