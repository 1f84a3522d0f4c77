/*
 * A trigger pickup that, while visible, gives the local player full ammo on entry, plays a sound
 * and hides its child imposter. It shows the imposter again once InvisibleFor seconds have passed.
 */
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

[RequireComponent(typeof(Collider))]
public partial class FullAmmoColliderTrigger : MonoBehaviour
{
	void Awake()
	{
		imposter = GetComponentInChildren<PickupImposter>();
		if (imposter == null)
		{
			Debug.LogError("The FullAmmoTrigger " + name + " does not have a child PickupImposter! Please add one!");
		}
	}

	void OnTriggerEnter()
	{
		if (!visible)
			return;

		lastTrigger = Time.time;

		LocalPlayer.Instance.FullAmmo = true;

		imposter.PlaySound(CommonEffects.Unknown);
		SetVisible(false);

		// Re-enabling the component lets Update run so visibility can be restored.
		this.enabled = true;
	}

	void Update()
	{
		if (Time.time > lastTrigger + InvisibleFor)
			SetVisible(true);
	}

	private void SetVisible(bool vis)
	{
		visible = vis;
		UpdateImposterActions action = new UpdateImposterActions();
		action.Actions.Add(new ServerToImposter.ChangeVisibility(vis));
		imposter.ProcessUpdateImposterActions(action);
	}
}
