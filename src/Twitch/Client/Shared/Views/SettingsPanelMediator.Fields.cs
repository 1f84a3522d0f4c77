using Twitch.Client.Shared.Views;
using strange.extensions.mediation.impl;

namespace Twitch.Client.Shared.Views
{
	public partial class SettingsPanelMediator
	{
		[Inject]
		public UI_SettingsPanel view { get; set; }
		[Inject]
		public Signals.RestartGameSignal RestartGameSignal { get; set; }
	}
}
