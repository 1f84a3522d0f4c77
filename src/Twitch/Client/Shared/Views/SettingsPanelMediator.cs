/*
 * Forwards the view's RestartSignal to RestartGameSignal while this mediator is registered. The
 * removal passes an equal method group, so it detaches the listener.
 */
using Twitch.Client.Shared.Views;
using strange.extensions.mediation.impl;

namespace Twitch.Client.Shared.Views
{
	public partial class SettingsPanelMediator : Mediator
	{
		public override void OnRegister()
		{
			base.OnRegister();

			view.RestartSignal.AddListener(RestartGameSignal.Dispatch);
		}

		public override void OnRemove()
		{
			base.OnRemove();

			view.RestartSignal.RemoveListener(RestartGameSignal.Dispatch);
		}
	}
}
