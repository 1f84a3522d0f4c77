using Vector3 = UnityEngine.Vector3;
using Twitch;
using Twitch.Math;
using UnityEngine;
using ZALDATEC;

public partial class Player
{
	public int Health;
	public bool isVisible;
	public float pwnableUntill;
}
