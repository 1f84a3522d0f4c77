/*
 * Handles application quit in order: the current game state, if any, gets OnApplicationQuit first,
 * then AssetManager.OnApplicationExit runs, and the injected HomeServerManager is notified last
 * when it is not null.
 */
using Twitch.Client.Shared.Model;

namespace Twitch.Client.Shared.Signals
{
	public class OnApplicationQuitCommand : strange.extensions.command.impl.Command
	{
		[Inject] public HomeServerManager HomeServerManager { get; set; }
		[Inject] public GameStateModel GameStateModel { get; set; }

		public OnApplicationQuitCommand ()
		{
		}

		public override void Execute ()
		{
			if ( GameStateModel.CurrentGameState != null )
			{
				GameStateModel.CurrentGameState.OnApplicationQuit();
			}

			AssetManager.OnApplicationExit();
			if ( HomeServerManager != null )
			{
				HomeServerManager.OnApplicationQuit();
			}
		}
	}
}
