using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.framework.impl;
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using strange.extensions.mediation.impl;
using Input = UnityEngine.Input;

public partial class ChatLogMediator
{
	public Dictionary<ChatMessageChannel, string> channelMessages;
	public Dictionary<ChatMessageChannel, string> channelPrefixes;
	/// <summary>
	/// The injected properties are set after construction, so none of them can be used inside the
	/// constructor.
	/// </summary>
	[Inject]
	public Twitch.Client.Signals.ChatLogScrimRequiredSignal ChatLogScrimRequiredSignal { get; set; }
	public bool isResizeable;
	public bool isResizing;
	public string lastMessage;
	public List<string> previousCommands;
	public int rconIndex;
	public string ReplyTarget;
	[Inject]
	public ChatLog view { get; set; }
	[Inject]
	public Twitch.Client.Signals.PresenceBar.WhisperTargetSignal WhisperTargetSignal { get; set; }
	[Inject]
	public DisplayChatLogSignal DisplayChatLogSignal { get; set; }
	[Inject]
	public ConfigureChatLogSignal ConfigureChatLogSignal { get; set; }
	[Inject]
	public IncomingMessageSignal IncomingMessageSignal { get; set; }
	[Inject]
	public AddMessageToChatLogSignal AddMessageToChatLogSignal { get; set; }
	[Inject]
	public SendCommandSignal SendCommandSignal { get; set; }
	[Inject]
	public SendChatMessageSignal SendChatMessageSignal { get; set; }
	[Inject]
	public FocusChatInputSignal FocusChatInputSignal { get; set; }
}
