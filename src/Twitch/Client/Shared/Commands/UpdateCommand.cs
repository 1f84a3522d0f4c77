/*
 * Each time it executes, calls the static update routines of AssetManager, WebTextureManager,
 * ResourceBundle and LocSoundPack, then updates AudioItem's audio queues, in that order.
 */
using Twitch.Client.Shared.Signals;

namespace Twitch.Client.Shared.Commands
{
	public class UpdateCommand : strange.extensions.command.impl.Command
	{
		[Inject] public MemoryCleanupSignal MemoryCleanupSignal { get; set; }
		
		public UpdateCommand ()
		{
		}
		
		public override void Execute ()
		{
			AssetManager.Update();
			WebTextureManager.Update();
			ResourceBundle.Update();
			LocSoundPack.Update();
			AudioItem.UpdateAudioQueues();
		}
	}
}
