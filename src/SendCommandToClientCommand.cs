/*
 * Interprets a command string typed by the player. It splits the string into a lowercase verb and
 * space-separated arguments, matches the verb against localized command names, and runs the
 * matching friend, block, party or join action through signals, ProfileManager and
 * HomeServerManager. No branch reads any argument other than the first. Like the other command
 * senders, it ends with Cancel when the verb is recognized and with Release when it is not.
 */
using System;
using System.Linq;
using Twitch;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using strange.extensions.command.impl;
using Twitch.Client.Signals.PresenceBar;

public class SendCommandToClientCommand : Command
{
    [Inject]
    public string CommandString { get; set; }

    [Inject]
    public HomeServerManager HomeServerManager { get; set;  }

    [Inject]
    public AddFriendSignal AddFriendSignal { get; set; }

    [Inject]
    public RemoveFriendSignal RemoveFriendSignal { get; set; }

    [Inject]
    public SpectateSignal SpectateSignal { get; set; }

    [Inject]
    public JoinFriendGameSignal JoinFriendGameSignal { get; set; }

    public override void Execute()
    {
        Retain();
        
        // The split is on single spaces, so repeated spaces produce empty tokens. For example,
        // "friend  bob" yields ["friend", "", "bob"], and the argument read is empty.
        string[] commandTokens = CommandString.Split(' ');
        // Only the verb is lowercased. Arguments keep their case, and the verb is compared with
        // the localized names exactly as they are returned.
        string command = commandTokens[0].ToLower();
        var commandParams = commandTokens.Skip(1).ToList();

        if (command == LocDataManager.GetString(LocStrings.CommandFriend))
        {
            // A missing argument is passed on as an empty string rather than stopping the command.
            AddFriendSignal.Dispatch(commandParams.Count == 0 ? string.Empty : commandParams[0]);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandUnfriend))
        {
            RemoveFriendSignal.Dispatch(commandParams.Count == 0 ? string.Empty : commandParams[0]);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandListfriend))
        {
            // Friend display names are joined with commas and written as one system message.
            var friends = string.Join(",", ProfileManager.FriendsList.Friends.Select(o => o.Value.Name).ToArray());
            HomeServerManager.WriteSystemMessage(friends);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandSpectate))
        {
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandJoin))
        {
            // The argument must be a Guid string; any other text is treated like a missing
            // argument.
            Guid friendId = Guid.Empty;
            if (commandParams.Count > 0)
            {
                try
                {
                    friendId = new Guid(commandParams[0]);
                }
                catch (FormatException)
                {
                    friendId = Guid.Empty;
                }
            }
            JoinFriendGameSignal.Dispatch(new JoinFriendSignalStruct(friendId));
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandBlock))
        {
            // A block is requested by name alone, with an empty id.
            ProfileManager.AddIgnore(Guid.Empty, commandParams.Count == 0 ? string.Empty : commandParams[0], null, null);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandUnblock))
        {
            var blockName = commandParams.Count == 0 ? string.Empty : commandParams[0];
            // The name match ignores case. With no match, FirstOrDefault returns the default pair,
            // whose Value is null, and that is what the next line checks.
            var contact = ProfileManager.Profile.Contacts.IgnoresById.FirstOrDefault(o => string.Compare(o.Value.Name, blockName, true) == 0);
            if (contact.Value == null)
            {
                HomeServerManager.WriteSystemMessage(LocStrings.BlockNameNotFoundBlockingForRemove);
            }
            else
            {
                // The ignore entry is removed by its key, not by its name.
                ProfileManager.RemoveIgnore(contact.Key, null);
            }
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandListblock))
        {
            var blocked = string.Join(",", ProfileManager.Profile.Contacts.IgnoresById.Select(o => o.Value.Name).ToArray());
            HomeServerManager.WriteSystemMessage(blocked);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandInvite))
        {
            HomeServerManager.InviteToParty(Guid.Empty, commandParams.Count == 0 ? string.Empty : commandParams[0]);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandAccept))
        {
            HomeServerManager.RespondToPartyInvite(true);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandDecline))
        {
            HomeServerManager.RespondToPartyInvite(false);
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandLeaveparty))
        {
            HomeServerManager.LeaveParty();
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandKick))
        {
            if (commandParams.Count > 0)
            {
                // Both sides are lowercased for the comparison. SingleOrDefault throws if two
                // members share the name ignoring case, and no match leaves the party unchanged.
                var member = HomeServerManager.Party.Members.Values.SingleOrDefault(o => o.Name.ToLower() == commandParams[0].ToLower());
                if (member != null)
                {
                    HomeServerManager.KickPartyMember(member.Id);
                }
            }
        }

        else if (command == LocDataManager.GetString(LocStrings.CommandPromote))
        {
            if (commandParams.Count > 0)
            {
                // The leader lookup uses the same case-insensitive, single-match rule as kick.
                var member = HomeServerManager.Party.Members.Values.SingleOrDefault(o => o.Name.ToLower() == commandParams[0].ToLower());
                if (member != null)
                {
                    HomeServerManager.SetPartyLeader(member.Id);
                }
            }
        }

        else if (command == "listparty")
        {
            if (!HomeServerManager.InParty)
            {
                HomeServerManager.WriteSystemMessage("Not in a party");
            }
            else
            {
                var list = string.Join(",", HomeServerManager.Party.Members.Select(o => o.Value.Name).ToArray());
                HomeServerManager.WriteSystemMessage(list);
            }
        }
        else
        {
            // Unrecognized verbs are released and return early, skipping Cancel, so they count as
            // not handled.
            Release();
            return;
        }

        // Every recognized verb reaches here, including ones whose action found nothing to do,
        // such as kick with no matching member.
        Cancel();
    }
}
