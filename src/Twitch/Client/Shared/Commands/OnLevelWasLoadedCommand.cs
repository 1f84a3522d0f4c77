/*
 * Completes a pending state switch or forwards the scene load. If a state waits in ChangeToState,
 * it becomes current, the slot is cleared, the state is entered, and game options are reapplied.
 * Otherwise the current state, if any, gets OnLevelWasLoaded.
 */
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Commands;
using Twitch.Client.Shared.Signals;

namespace Twitch.Client.Shared.Commands
{
	public class OnLevelWasLoadedCommand : strange.extensions.command.impl.Command
	{
		[Inject] public GameStateModel GameStateModel { get; set; }

		public OnLevelWasLoadedCommand ()
		{
		}

		public override void Execute ()
		{
			if ( GameStateModel.ChangeToState != null )
			{
				GameStateModel.CurrentGameState = GameStateModel.ChangeToState;
				GameStateModel.ChangeToState = null;
				GameStateModel.CurrentGameState.OnEnterGameState();
				GameOptionsManager.ApplySettings();
			}
			else if ( GameStateModel.CurrentGameState != null )
			{
				GameStateModel.CurrentGameState.OnLevelWasLoaded();
			}
		}
	}
}
