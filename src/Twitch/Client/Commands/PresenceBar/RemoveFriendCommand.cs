/*
 * Removes a friend by name. It takes the first friend whose name matches ignoring case and removes
 * that friend by id, or writes a not-found system message when the default pair with a null Value
 * comes back.
 */
using System.Linq;
using Twitch.DataContracts;
using strange.extensions.command.impl;

namespace Twitch.Client.Commands.PresenceBar
{
	public class RemoveFriendCommand : Command
    {
		[Inject]
		public string FriendName { get; set; }

        [Inject]
		public HomeServerManager HomeServerManager { get; set; }

        public override void Execute()
		{
		    var friend = ProfileManager.FriendsList.Friends.FirstOrDefault(o => string.Compare(o.Value.Name, FriendName, true) == 0);
            if (friend.Value == null)
		    {
                HomeServerManager.WriteSystemMessage(LocStrings.FriendNameNotFoundAddingForRemove);
		    }
            else
		    {
		        ProfileManager.RemoveFriend(friend.Value.Id, null);
		    }
		}
	}
}
