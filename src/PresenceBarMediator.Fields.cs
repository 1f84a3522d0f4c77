using UnityEngine;
using IxroNix;
using Server = Twitch.GameServer;
using Messages = Twitch.GameServerMessages;
using Twitch;
using Twitch.DataContracts;
using IxroNix.Networking;

partial class PresenceBarMediator
{
	public Color defaultChatBubbleColor;
	public bool FriendsListOpen;
	[Inject]
	public PresenceBar view { get; set; }
}
