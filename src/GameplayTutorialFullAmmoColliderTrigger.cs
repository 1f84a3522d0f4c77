/*
 * Ammo pickup that stays active after completing. Entering it completes the step's trigger, gives
 * the local player full ammo, plays the pickup sound and hides the child imposter. Update shows it
 * again after InvisibleFor seconds, once the player no longer has full ammo.
 */
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("U4ia/Tutorial/Trigger/Collider - Full Ammo")]
public partial class GameplayTutorialFullAmmoColliderTrigger : GameplayTutorialTrigger
{
	public GameplayTutorialFullAmmoColliderTrigger()
	{
		// Default 1.5 seconds.
		InvisibleFor = 1.5f;
		visible = true;
	}

	private void Awake()
	{
		// SetVisible below sends every visibility change through this imposter.
		imposter = GetComponentInChildren<PickupImposter>();

		if (imposter == null)
		{
			Debug.LogError("The FullAmmoTrigger " + name +
				" does not have a child PickupImposter! Please add one!");
		}

		SetVisible(false);
	}

	public override void Init(GameplayTutorialStep step)
	{
		base.Init(step);
		SetVisible(true);
	}

	void OnTriggerEnter()
	{
		if (!visible)
			return;

		Trigger(true);
		lastTrigger = Time.time;

		LocalPlayer.Instance.FullAmmo = true;
		imposter.PlaySound(CommonEffects.AmmoGearPickup);
		SetVisible(false);
	}

	/// <summary>
	/// Overridden so completing leaves the component enabled and Update keeps running.
	/// </summary>
	protected override void OnTrigger(bool completed = true)
	{
		// Do not disable.
	}

	void Update()
	{
		// With InvisibleFor 1.5 and a pickup at time 10, it reappears after 11.5, and only once
		// FullAmmo has been cleared.
		if (!visible &&
			Time.time > (lastTrigger + InvisibleFor) &&
			!LocalPlayer.Instance.FullAmmo)
		{
			SetVisible(true);
		}
	}

	private void SetVisible(bool vis)
	{
		this.visible = vis;

		var action = new Twitch.DataContracts.GameServer.UpdateImposterActions();
		action.Actions.Add(new ServerToImposter.ChangeVisibility(vis));
		this.imposter.ProcessUpdateImposterActions(action);
	}
}
