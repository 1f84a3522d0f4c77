/*
 * Trims the injected friend name, then passes it to ProfileManager.AddFriend with an empty Guid,
 * 0, an empty string and null.
 */
using System;

namespace Twitch.Client.Commands.PresenceBar
{

	public class AddFriendCommand : strange.extensions.command.impl.Command
	{
		[Inject] public string FriendName { get; set; }

		public AddFriendCommand()
		{
		}

		public override void Execute ()
		{
			FriendName = FriendName.Trim();
			ProfileManager.AddFriend(Guid.Empty, FriendName, 0, string.Empty, null);
		}
	}
	
}
