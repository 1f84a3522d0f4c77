/*
 * Stores the injected HasFocus value in GameStateModel.ApplicationHasFocus and does nothing else.
 */
using Twitch.Client.Shared.Commands;
using Twitch.Client.Shared.Model;

namespace Twitch.Client.Shared.Commands
{
	public class OnApplicationFocusCommand : strange.extensions.command.impl.Command
	{
		[Inject] public bool HasFocus { get; set; }
		[Inject] public GameStateModel GameStateModel { get; set; }

		public OnApplicationFocusCommand ()
		{
		}

		public override void Execute ()
		{
			GameStateModel.ApplicationHasFocus = HasFocus;
		}
	}
}
