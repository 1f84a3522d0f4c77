using UnityEngine;
using IxroNix;
using Twitch;
using Twitch.DataContracts;
using IxroNix.Networking;

partial class PresenceBarMediator
{
	public float DefaultYPos;
	/// <summary>
	/// Color defaults to transparent black until assigned.
	/// </summary>
	public Color defaultChatBubbleColor;
	public bool FriendsListOpen;
	/// <summary>
	/// Injected by StrangeIoC after construction.
	/// </summary>
	[Inject]
	public PresenceBar view { get; set; }
	[Inject]
	public IncomingMessageSignal IncomingMessageSignal { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	[Inject]
	public ShowPresenceBarSignal ShowPresenceBarSignal { get; set; }
}
