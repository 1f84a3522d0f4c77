using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

public partial class GameplayTutorialFullAmmoColliderTrigger
{
	public PickupImposter imposter;
	/// <summary>
	/// Unlike FullAmmoColliderTrigger, this has no initializer and starts at 0.
	/// </summary>
	public float InvisibleFor;
	public float lastTrigger;
	public bool visible;
}
