/*
 * Registers the kill notification view for the shared hide handling, then calls its Init after the
 * base subscriptions are in place.
 */
using UnityEngine;
using UI;
using Twitch;

public partial class KillNotificationsMediator : GameSessionMediator
{
	#region mediator

	protected override Navigable GetView()
	{
		return view;
	}

	public override void OnRegister()
	{
		base.OnRegister();
        view.Init();
    }

	#endregion


	#region clean up

	public override void OnRemove()
	{
		base.OnRemove();
	}

	#endregion
}
