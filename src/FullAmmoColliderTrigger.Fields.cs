using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

public partial class FullAmmoColliderTrigger
{
	public PickupImposter imposter;
	public float lastTrigger;
	public bool visible;
	/// <summary>
	/// Defaults to 1.5, and a serialized value replaces that. The tutorial variant has no default
	/// and starts at 0.
	/// </summary>
	public float InvisibleFor = 1.5f;
}
