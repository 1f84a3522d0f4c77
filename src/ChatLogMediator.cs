/*
 * Wires the ChatLog view to application signals and to raw input. OnRegister subscribes the
 * listeners, builds the per-channel prefix and format tables, and puts the view in Closed.
 * Incoming messages are formatted by channel and handed to view.AddChatMessage. Update polls keys
 * to toggle the view and watches for backspace on an empty input. FixedUpdate parses typed channel
 * prefixes into a channel and whisper target and applies drag-resizing, saving the size to
 * ClientPrefs. Submitted text becomes either a slash command kept in a history list or a
 * SendChatRequest on the view's activeChannel. The view's activeChannel, whisperTarget and
 * nextBackspaceBacksOut are read and written from both classes.
 */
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

public partial class ChatLogMediator : Mediator
{
    public ChatLogMediator()
    {
        // The collections are created once here and refilled in OnRegister, which clears them
        // first, so registering again does not throw on duplicate keys.
        channelPrefixes = new Dictionary<ChatMessageChannel, string>();
        channelMessages = new Dictionary<ChatMessageChannel, string>();
        lastMessage = string.Empty;
        previousCommands = new List<string>();
    }

    public override void OnRegister()
    {
        base.OnRegister();

        // To refresh the saved values
        view.RelativeSizeY = view.RelativeSizeY;

        DisplayChatLogSignal.AddListener(OnDisplayChatLog);
        ConfigureChatLogSignal.AddListener(OnConfigureChatLog);
        IncomingMessageSignal.AddListener(OnIncomingMessageSignal);
        AddMessageToChatLogSignal.AddListener(OnAddMessageToChat);

        view.TextInputControl.OnRawChatInputSignal.AddListener(OnRawChatInput);
        view.TextInputControl.FocusChangedSignal.AddListener(OnTextInputFocusChanged);

        view.TextInputControl.OnUpArrowSignal.AddListener(OnUpArrow);
        view.TextInputControl.OnDownArrowSignal.AddListener(OnDownArrow);

        WhisperTargetSignal.AddListener(OnWhisperTarget);
        ChatLogScrimRequiredSignal.AddListener(OnChatLogScrimChange);

        view.StateChangeSignal.AddListener(OnStateChange);

        // Resize handling is set up before the first state change, following the view's AlwaysOpen
        // flag.
        MakeResizeable(!view.AlwaysOpen);
        view.State = ChatLog.ChatLogState.Closed;

        // These localized prefixes are matched against the start of the typed text in FixedUpdate.
        // Guild has none, because it is the default the others fall back to.
        channelPrefixes.Clear();
        channelPrefixes.Add(ChatMessageChannel.Admin, LocDataManager.GetString(LocStrings.ChatDisplayQueryPromptAdmin));
        channelPrefixes.Add(ChatMessageChannel.System, LocDataManager.GetString(LocStrings.ChatDisplayQueryPromptSystem));
        channelPrefixes.Add(ChatMessageChannel.PersonalWhisper, LocDataManager.GetString(LocStrings.ChatDisplayQueryPromptWhisper));
        channelPrefixes.Add(ChatMessageChannel.Team, LocDataManager.GetString(LocStrings.ChatDisplayQueryPromptTeam));

        // Each format takes the sender as {0} and the text as {1}. PersonalWhisper is left out on
        // purpose, because OnIncomingMessageSignal formats whispers separately.
        channelMessages.Clear();
        channelMessages.Add(ChatMessageChannel.System, LocDataManager.GetString(LocStrings.ChatDisplayServerMessage));
        channelMessages.Add(ChatMessageChannel.Admin, LocDataManager.GetString(LocStrings.ChatDisplayAdminMessage));
        channelMessages.Add(ChatMessageChannel.Team, LocDataManager.GetString(LocStrings.ChatDisplayTeamMessage));
        channelMessages.Add(ChatMessageChannel.Guild, LocDataManager.GetString(LocStrings.ChatDisplayChatChannelFormat));    
        channelMessages.Add(ChatMessageChannel.AllianceChatChannel1, LocDataManager.GetString(LocStrings.ChatDisplayGuildMessage));    
        channelMessages.Add(ChatMessageChannel.AllianceChatChannel2, LocDataManager.GetString(LocStrings.ChatDisplayGuildMessage));
        channelMessages.Add(ChatMessageChannel.GuildFounderMessageReceived, LocDataManager.GetString(LocStrings.ChatDisplayGuildFounderMessage));    
        channelMessages.Add(ChatMessageChannel.GuildChallengeGuildFounderMessageReceived, LocDataManager.GetString(LocStrings.ChatDisplayGuildFounderMessage));
        channelMessages.Add(ChatMessageChannel.GuildChallengeChatChannel, LocDataManager.GetString(LocStrings.ChatDisplayGuildChallengeMessage));

        // The close button unlocks as it closes. Both a click and a press on the full-screen scrim
        // go to OnScrimClick.
        UIEventListener.Get(view.CloseButton).onClick += CloseChat;
        UIEventListener.Get(view.FullScreenScrim).onClick += OnFullScreenScrimClicked;
        UIEventListener.Get(view.FullScreenScrim).onPress += OnFullScreenScrimPress;
        view.ChatLogTable.Reposition();
    }

    void OnDownArrow()
    {
        // rconIndex equal to previousCommands.Count means past the newest entry. With three
        // commands and index 1, Down shows entry 2, and Down again moves to 3 and clears the text.
        if (rconIndex < previousCommands.Count - 1)
        {
            rconIndex++;
            view.TextInputControl.Text = previousCommands[rconIndex];
        }
        else if(rconIndex == previousCommands.Count - 1)
        {
            rconIndex++;
            view.TextInputControl.Text = string.Empty;
        }
    }

    void OnUpArrow()
    {
        // Up stops at the oldest entry: from index 1 it shows entry 0, and at 0 nothing happens.
        if (rconIndex >= 1)
        {
            rconIndex--;
            view.TextInputControl.Text = previousCommands[rconIndex];
        }
    }

    private void OnChatLogScrimChange(bool toShowScrim)
    {
        view.RequiresFullScreenScrim = toShowScrim;
    }

    void OnWhisperTarget(string friendName)
    {
        view.State = ChatLog.ChatLogState.Open;
        // This target has only a name and an empty Guid. It drives the prompt but is not stored in
        // view.whisperTarget.
        Tuple2<Guid, string> whisperTarget = new Tuple2<Guid, string>();
        whisperTarget.Second = friendName;

        view.TextInputControl.Text = "/w " + friendName + " ";
        view.SetChannelPromptAndColor(ChatMessageChannel.PersonalWhisper, whisperTarget);
    }

    void OnEnablePresenceBarChat(bool toEnable)
    {
        view.EnabledOverride = toEnable;
    }

    void CloseChat(GameObject go)
    {
        // Unlocking means new messages will pop the log into Partial again, unlike the view's
        // CloseButtonPressed.
        view.Locked = false;
        view.State = ChatLog.ChatLogState.Closed;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // The subscriptions listed here are removed when the mediator is removed.
        DisplayChatLogSignal.RemoveListener(OnDisplayChatLog);
        ConfigureChatLogSignal.RemoveListener(OnConfigureChatLog);
        IncomingMessageSignal.RemoveListener(OnIncomingMessageSignal);
        AddMessageToChatLogSignal.RemoveListener(OnAddMessageToChat);

        view.TextInputControl.OnRawChatInputSignal.RemoveListener(OnRawChatInput);
        view.TextInputControl.FocusChangedSignal.RemoveListener(OnTextInputFocusChanged);

        WhisperTargetSignal.RemoveListener(OnWhisperTarget);
    }

    public void OnIncomingMessageSignal(ChatMessageChannel channel,
                                        string message,
                                        Tuple2<Guid, string> sender)
    {
        Color textColor = GlobalResources.GetGlobalResources().ChatColors.GetColorForChannel(channel);
        // The sender's name is used when present, otherwise "Unknown". A named whisper sender also
        // becomes ReplyTarget for the reply prefix in FixedUpdate.
        string sourceString = "Unknown";

        if (sender != null && !string.IsNullOrEmpty(sender.Second))
        {
            sourceString = sender.Second;
            if (channel == ChatMessageChannel.PersonalWhisper)
            {
                ReplyTarget = sourceString;
            }
        }

        if (channel != ChatMessageChannel.PersonalWhisper)
        {
            string messageFormat = String.Empty;
            // A Team message "hi" from Ann becomes String.Format(teamFormat, "Ann", "hi"). A
            // channel missing from the table logs an error and shows the raw text.
            if (channelMessages.TryGetValue(channel, out messageFormat))
            {
                message = String.Format(messageFormat, sourceString, message);
            }
            else
            {
                // ASSERT: No format string found in dictionary for this channel.
                Debug.LogError("Unable to find channelMessage locString for channel:" + channel);
            }
        }
        else
        {
            // Whispers choose between two localized formats depending on whether the sender's Guid
            // is empty.
            message = string.Format(
            sender.First == Guid.Empty ?
            LocDataManager.GetString(LocStrings.ChatDisplayWhisperFromWofl) :
            LocDataManager.GetString(LocStrings.ChatDisplayWhisperMessage),
            sourceString,
            message);
        }

        view.AddChatMessage(message, textColor);
    }

    public void Update()
    {
        // While EnabledOverride is false, the mediator ignores all chat keys, resize release and
        // backspace handling.
        if (!view.EnabledOverride)
        {
            return;
        }

        // Only one key action runs per frame, in the order Return, Backslash, Chat, TeamChat.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            view.OnEnterKey();
        }
        else if (Input.GetKeyDown(KeyCode.Backslash))
        {
            view.OnBackSlash();
        }
        else if (InputManager.GetButtonDown(KeyId.Chat))
        {
            view.OnChatKey();
        }
        else if (InputManager.GetButtonDown(KeyId.TeamChat))
        {
            view.OnTeamChatKey();
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the mouse anywhere ends a resize started in onResizePress and hides the
            // scrim it showed.
            if (isResizing)
            {
                isResizing = false;
                NGUITools.SetEnabled(view.FullScreenScrim, false);
            }
        }

        // This can't be event based because UI blocks backspace events from text inputs.
        // Bspace actually removes text when nothing is there.
        if (Input.inputString == "\b" && string.IsNullOrEmpty(view.TextInputControl.Text))
        {
            // this is necessary to fix the issue that the "\b" causes the word input color to not change.
            // this is also used to leave whispers.
            if (view.nextBackspaceBacksOut && view.activeChannel != ChatMessageChannel.Guild)
            {
                // Reaching here needs the flag already armed, either by GoToOpen on an empty input
                // or by an earlier empty backspace, so the channel resets on the second empty
                // backspace at most.
                view.TextInputControl.Prompt = string.Empty;
                view.SetChannelPromptAndColor(ChatMessageChannel.Guild);
                view.nextBackspaceBacksOut = false;
            }
            else
            {
                // This arms the next empty backspace. FixedUpdate disarms it as soon as the text
                // changes.
                view.nextBackspaceBacksOut = true;
            }
        }
    }

    public void FixedUpdate()
    {
        if (!string.IsNullOrEmpty(view.TextInputControl.Text))
        {
            // Any change in the text since the last tick disarms the backspace reset.
            if (view.TextInputControl.Text != lastMessage)
            {
                view.nextBackspaceBacksOut = false;
            }

            if (view.TextInputControl.Text.StartsWith(LocDataManager.GetString(LocStrings.ChatDisplayQueryPromptReply)) && !string.IsNullOrEmpty(ReplyTarget))
            {
                // OnWhisperTarget rewrites the text to "/w " plus the name and sets the prompt
                // from its own target. The second call passes view.whisperTarget, which updates
                // the prompt only when that is non-null.
                OnWhisperTarget(ReplyTarget);
                view.SetChannelPromptAndColor(ChatMessageChannel.PersonalWhisper, view.whisperTarget);
            }
            
            // Every prefix is tested against the current text in dictionary order, and each match
            // strips its prefix from the text.
            foreach (ChatMessageChannel channel in channelPrefixes.Keys)
            {
                string wordToSearchFor = channelPrefixes[channel];
                
                if (view.TextInputControl.Text.StartsWith(wordToSearchFor))
                {
                    if (channel == ChatMessageChannel.PersonalWhisper)
                    {
                        // If P is the first word of the whisper prefix, "P Ann hello" splits into
                        // three words: the target becomes "Ann" and the text becomes "hello". "P
                        // Ann " splits into three words too, the last empty, so it leaves empty
                        // text with the target set.
                        string[] words = view.TextInputControl.Text.Split(' ');
                        if (words.Length >= 3)
                        {
                            if (view.whisperTarget == null)
                            {
                                view.whisperTarget = new Tuple2<Guid, string>();
                            }
                            view.whisperTarget.Second = words[1];
                            
                            view.TextInputControl.Text = view.TextInputControl.Text.Substring(words[0].Length + words[1].Length + 2);
                            
                            view.SetChannelPromptAndColor(channel, view.whisperTarget);
                        }
                        else
                        {
                            // With fewer than three words the prompt falls back to Guild, and the
                            // text is kept so parsing can retry on later ticks.
                            view.SetChannelPromptAndColor(ChatMessageChannel.Guild);
                        }            
                    }
                    else
                    {
                        // A prefix such as the team one is removed from the text, and the prompt
                        // switches to that channel.
                        view.TextInputControl.Text = view.TextInputControl.Text.Substring(wordToSearchFor.Length);
                        view.SetChannelPromptAndColor(channel);
                    }
                }

            }
        }
        lastMessage = view.TextInputControl.Text;

        

        if (isResizing)
        {
            // The height fraction is the mouse's distance above the panel over the screen height.
            // With the mouse at 600, the panel at 200 and a screen 1000 high, it is 0.4. The view
            // clamps it, while the raw fraction is what gets saved.
            float newPercentageHeight = (Input.mousePosition.y - UICamera.GetScreenPosition(transform).y) / Screen.height;
            view.RelativeSizeY = newPercentageHeight;
            ClientPrefs.SetFloat(ChatLog.ClientPrefsHeightString, newPercentageHeight);

            float newPixelSizeX = (Input.mousePosition.x - UICamera.GetScreenPosition(transform).x);

            // This takes into account the 'adjustment' for the root/master panel.
            newPixelSizeX *= (UIRoot.Instance.pixelSizeAdjustment);

            // Clamp to min/max sizes.
            newPixelSizeX = Mathf.Max(newPixelSizeX, ChatLog.MinimumChatLogWidth);
            // On a screen 1920 wide the width stays between 250 and 1670.
            newPixelSizeX = Mathf.Min(newPixelSizeX, Screen.width - ChatLog.MinimumChatLogWidth);
            MathUtilities.SetLocalScale(view.ChatLogBackground.transform, newPixelSizeX);
            ClientPrefs.SetFloat(ChatLog.ClientPrefsWidthString, newPixelSizeX);

            view.DraggablePanel.enabled = true;
        }
    }

    private void OnConfigureChatLog(ChatLogConfig config)
    {
        // Each setting in the config is applied only when it has a value, except ShowResizer and
        // ShowCloseButton, which are always applied.
        if (config.IsSticky.HasValue)
        {
            view.AlwaysOpen = config.IsSticky.Value;
            MakeResizeable(!view.AlwaysOpen);
            if (view.AlwaysOpen)
            {
                // AlwaysOpen is assigned first, so the Closed request below is no longer turned
                // into Open.
                view.State = ChatLog.ChatLogState.Open;
            }
            else
            {
                view.State = ChatLog.ChatLogState.Closed;
                // Restore save state when toggling back from always open
                float newRelativeSize = ClientPrefs.GetFloat(ChatLog.ClientPrefsHeightString, view.RelativeSizeY);
                // Width is restored before height because changing the width refits the input.
                MathUtilities.SetLocalScale(view.ChatLogBackground.transform, ClientPrefs.GetFloat(ChatLog.ClientPrefsWidthString, view.ChatLogBackground.transform.localScale.x)); // restore width first since it will adjust input
                view.RelativeSizeY = newRelativeSize;
                view.TextInputControl.Reset();
            }
        }

        if (config.Location.HasValue)
        {
            view.DisplayPosition = config.Location.Value;
        }

        // Handle Width / Height of chat log
        if (config.WidthInPixels.HasValue)
        {
            MathUtilities.SetLocalScale(view.ChatLogBackground.transform, config.WidthInPixels.Value);
        }

        if (config.VerticalExtent.HasValue)
        {
            view.RelativeSizeY = config.VerticalExtent.Value;
        }

        if (config.ActiveChannel.HasValue)
        {
            // The channel is set directly without SetChannelPromptAndColor, so the prompt is
            // cleared and the stroke is white whatever the channel.
            view.activeChannel = config.ActiveChannel.Value;

            view.TextInputControl.SetStrokeColor(Color.white, false);
            view.TextInputControl.Prompt = string.Empty;
        }

        NGUITools.SetActive(view.Resizer, config.ShowResizer);
        NGUITools.SetActive(view.CloseButton, config.ShowCloseButton);

        if (config.Enabled.HasValue)
        {
            // Enabled switches the mediator's own object, the text input and the input scrim
            // together.
            NGUITools.SetActive(gameObject, config.Enabled.Value);
            NGUITools.SetActive(view.TextInputControl.gameObject, config.Enabled.Value);
            NGUITools.SetActive(view.TextInputScrim.gameObject, config.Enabled.Value);
        }
    }

    private void OnRawChatInput(string message)
    {
        message = message.Trim();

        // Submitting always closes the log, including when the text is empty after trimming.
        view.State = ChatLog.ChatLogState.Closed;

        if (message.StartsWith("/"))
        {
            // ASSERT: Slash command.
            if (message.Length > 1)
            {
                // "/who" sends "who" and saves "/who" in the history, with the index moved past
                // the newest entry. A bare "/" is ignored.
                SendCommandSignal.Dispatch(message.Substring(1));
                previousCommands.Add(message);
                rconIndex = previousCommands.Count;
            }
        }
        else if (message != string.Empty)
        {
            // ASSERT: No command, just standard chat.            
            ChatMessageChannel channel = view.activeChannel;

            // The text is filtered before sending. The recipient is taken from view.whisperTarget
            // whenever one exists, whatever the channel.
            SendChatRequest req = new SendChatRequest
            {
                Channel = channel,
                Message = FilteredWordManager.FilterWords(message),
                RecipientAccountName = view.whisperTarget != null ?  view.whisperTarget.Second : null
            };

            SendChatMessageSignal.Dispatch(req);
        }
    }

    void OnAddMessageToChat(string message, Color color)
    {
        view.AddChatMessage(message, color);
    }

    void OnDisplayChatLog(bool isVisible)
    {
        // The display signal maps true to Open and false to Closed, never to Partial.
        view.State = isVisible ? ChatLog.ChatLogState.Open : ChatLog.ChatLogState.Closed;
    }

    void OnTextInputFocusChanged(bool isFocused)
    {
    }

    void OnFullScreenScrimClicked(GameObject go)
    {
        OnScrimClick();
    }

    void OnFullScreenScrimPress(GameObject go, bool pressed)
    {
        OnScrimClick();
    }

    private void OnScrimClick()
    {
        // The scrim closes the log only when the scrim was requested through
        // ChatLogScrimRequiredSignal.
        if (view.RequiresFullScreenScrim)
        {
            view.State = ChatLog.ChatLogState.Closed;
        }
    }

    private void OnStateChange(ChatLog.ChatLogState state)
    {
        // The chat input gets focus only in Open and loses it in Partial and Closed.
        switch (state)
        {
            case ChatLog.ChatLogState.Open:
                FocusChatInputSignal.Dispatch(true);
                break;

            case ChatLog.ChatLogState.Partial:
            case ChatLog.ChatLogState.Closed:
                FocusChatInputSignal.Dispatch(false);
                break;

            default:
                break;
        }
    }

    void onResizePress(GameObject go, bool pressed)
    {
        // Only the press starts a resize. The release is detected by polling in Update, since it
        // can happen off the resizer.
        if (pressed)
        {
            isResizing = true;
            NGUITools.SetEnabled(view.FullScreenScrim, true);
        }
    }

    private void MakeResizeable(bool value)
    {
        // Repeated calls with the same value do nothing, so handlers are not added twice.
        if (isResizeable == value)
        {
            return;
        }

        isResizeable = value;

        if (isResizeable)
        {
            UIEventListener.Get(view.Resizer).onPress += onResizePress;
        }
        else
        {
            // Disabling destroys the resizer's whole UIEventListener component, which drops every
            // handler on it rather than only onResizePress.
            UnityEngine.Object.Destroy(view.Resizer.gameObject.GetComponent<UIEventListener>());
        }
    }

    bool IsMouseOverChatLog()
    {
        var rect = UICamera.GetScreenRectForSprite(view.ChatLogBackground);
        rect.height += 40;
        rect.y -= 5;
        rect.width += 5;

        Vector3 mousePos = Input.mousePosition;
        mousePos.y = Screen.height - mousePos.y;

        return rect.Contains(mousePos);
    }
}
