/*
 * Runs a chat panel that has three display states. Closed moves it off screen, Partial shows
 * recent rows faded with no input, and Open shows the full resizable log with a focused text
 * input. Every state change goes through the State setter, which picks GoToClosed, GoToPartial or
 * GoToOpen and then dispatches StateChangeSignal. AddChatMessage adds a row and pops a closed,
 * unlocked log into Partial. Update returns Partial to Closed after a period of inactivity, and it
 * refits the clip region, row wrapping and input width whenever the background scale changes or
 * forceUpdate is set.
 */
using System;
using UnityEngine;

using Twitch;
using Twitch.DataContracts;
using strange.extensions.mediation.impl;

using Input = UnityEngine.Input;

public partial class ChatLog : View
{
    /// <summary>
    /// These preference keys and the minimum width are also read by the mediator when it saves or
    /// restores the size while resizing and configuring.
    /// </summary>
    static ChatLog()
    {
        ClientPrefsHeightString = "ChatLogHeight";
        ClientPrefsWidthString = "ChatLogWidth";
        MinimumChatLogWidth = 250f;
    }

    /// <summary>
    /// ChatCounter counts down from int.MaxValue to name the rows, so the first row is named
    /// "Text2147483647" and the next "Text2147483646".
    /// </summary>
    public ChatLog()
    {
        HideAfterSecondsOfInactivity = 2f;
        EnabledOverride = true;
        activeChannel = ChatMessageChannel.Guild;
        StateChangeSignal = new strange.extensions.signal.impl.Signal<ChatLogState>();
        ChatCounter = int.MaxValue;
    }

    /// <summary>
    /// DisplayPosition must be captured before GoToClosed hands the transform to SetLocalPosition
    /// with -2000. Otherwise the off-screen spot would be saved as the display position and reused
    /// when opening.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        NGUITools.SetEnabled(FullScreenScrim, false);

        TextInputControl.OnRawChatInputSignal.AddListener(OnRawChatInput);

        cachedScrollbarTransform = ScrollBarTrack.transform;
        cachedChatLogScale = ChatLogBackground.transform.localScale;

        DisplayPosition = new Vector2(transform.localPosition.x,
                                      transform.localPosition.y);

        GoToClosed();
    }

    /// <summary>
    /// Any non-empty raw input restarts the inactivity timer. The mediator listens on the same
    /// signal to send the text.
    /// </summary>
    private void OnRawChatInput(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            LastActivityTime = Time.time;
        }
    }

    protected override void OnDestroy()
    {
        TextInputControl.OnRawChatInputSignal.RemoveListener(OnRawChatInput);
        base.OnDestroy();
    }

    void Update()
    {
        // A log shown Partial by a message at t=10 closes on the first frame after t=12 unless
        // more activity arrives.
        if (State == ChatLogState.Partial && Time.time - LastActivityTime > HideAfterSecondsOfInactivity)
        {
            State = ChatLogState.Closed;
        }

        // OnChatKey and OnTeamChatKey set this flag, so focusing the field waits until this
        // following frame.
        if (TextInputControl.preventBindKeyText)
        {
            TextInputControl.preventBindKeyText = false;
            TextInputControl.FocusField();
        }

        // A refit is needed when the scrollbar track height plus ScrollBarLocationAdjust no longer
        // matches the background height, when the width differs from the cached width, or when
        // GoToOpen forced one.
        Vector2 currentChatLogSize = ChatLogBackground.transform.localScale;
        if (cachedScrollbarTransform.localScale.y + ScrollBarLocationAdjust != currentChatLogSize.y
            || cachedChatLogScale.x != currentChatLogSize.x
            || forceUpdate)
        {
            // Handle movement of the scroll bar elements with the resize
            MathUtilities.SetLocalScale(ScrollBarTrack.transform, cachedScrollbarTransform.localScale.x, currentChatLogSize.y - ScrollBarLocationAdjust);
            // This holds a reference to the live Transform, so the comparison above reads the
            // track's current scale on each frame.
            cachedScrollbarTransform = ScrollBarTrack.transform;

            // deltaX is positive when the log was widened and negative when it was narrowed.
            float deltaX = currentChatLogSize.x - cachedChatLogScale.x;

            // Keep the internal background (for the table) on the left
            MathUtilities.SetLocalPosition(DraggablePanel.transform, DraggablePanel.transform.localPosition.x, 0f);

            // Make the panel the same size as the background      
            float height = (State == ChatLogState.Partial) ? 0f : 16f;
            // clipRange holds the center x, center y, width and height. With a background 300 high
            // in Open, height is 16, so w=284 and y=142-8=134. Widening by 100 adds 100 to z and
            // 50 to x, which keeps the left edge in place.
            UIPanel panel = DraggablePanel.panel;
            Vector4 clip = panel.clipRange;
            clip.w = currentChatLogSize.y - height;
            clip.y = clip.w * 0.5f - height * 0.5f;
            clip.x = panel.clipRange.x + deltaX * 0.5f;
            clip.z = panel.clipRange.z + deltaX;
            panel.clipRange = clip;

            // Update the size of all the messages
            ChatLogMessage[] messages = panel.GetComponentsInChildren<ChatLogMessage>();
            // Each row rewraps to the new clip width and resizes its spacer to match.
            foreach (ChatLogMessage message in messages)
            {
                message.UpdateTextMeshClipping(panel);
            }

            // Wait until the final step to resize the chat table and text inputs
            if (cachedChatLogScale.x != currentChatLogSize.x || forceUpdate)
            {
                // The table reposition and the input width run only on a width change or a forced
                // refit. cachedChatLogScale is updated only here, which is enough because the
                // check above compares only its x.
                ChatLogTable.Reposition();
                UpdateTextWidth();

                cachedChatLogScale = currentChatLogSize;
            }
            // The forced refit lasts one pass, so GoToOpen must set it again each time it opens.
            forceUpdate = false;
        }
    }

    public float RelativeSizeY
    {
        get { return _relativeSizeY; }
        set
        {
            // The value is clamped between MinimumRelativeSizeY and MaximumRelativeSizeY, then
            // written straight to the background stretch, so it takes effect even while Partial.
            _relativeSizeY = Mathf.Max(value, MinimumRelativeSizeY);
            _relativeSizeY = Mathf.Min(_relativeSizeY, MaximumRelativeSizeY);

            ChatLogBackground.GetComponent<UIStretch>().relativeSize.y = _relativeSizeY;
        }
    }

    void UpdateTextWidth()
    {
        TextInputControl.Width = CalculateTextInputWidth();
    }

    float CalculateTextInputWidth()
    {
        // The input is as wide as the panel's clip width, so it follows every resize that reaches
        // UpdateTextWidth.
        return DraggablePanel.panel.clipRange.z;
    }

    public void AddChatMessage(string message, Color color)
    {
        // Each message becomes a new row object parented under the table.
        ChatLogMessage newText = GameObjectUtilities.CreatePrefab<ChatLogMessage>(ChatLogMessage.PREFAB_PATH, ChatLogTable.transform);

        // Somehow instantiate created this messed up and I'm going to have to set it manually 
        UIDragPanelContents dragPanelContents = newText.gameObject.GetComponent<UIDragPanelContents>();
        if (dragPanelContents)
        {
            // The row's drag contents are pointed at this log's draggable panel so the row scrolls
            // with it.
            dragPanelContents.draggablePanel = DraggablePanel;
        }
        newText.name = "Text" + ChatCounter--;

        // Clipping must run before UpdateData. It sets the spacer's width from the panel, and
        // UpdateData then wraps the text to that width.
        newText.UpdateTextMeshClipping(DraggablePanel.GetComponent<UIPanel>());
        newText.UpdateData(message, color);

        ChatLogTable.Reposition();

        // A closed log that is unlocked switches to Partial to show the message. A locked log
        // stays closed and only sets UnreadMessages.
        if (State == ChatLogState.Closed)
        {
            if (!Locked)
            {
                State = ChatLogState.Partial;
            }
            else
            {
                UnreadMessages = true;
            }
        }

        if (State == ChatLogState.Partial)
        {
            // While Partial, the new row holds full alpha for 3 seconds, then fades to 0.5 over
            // 0.6 seconds. In Open no fade is set up.
            newText.TweenAlpha.from = 1.0f;
            newText.TweenAlpha.to = 0.5f;
            newText.TweenAlpha.delay = 3.0f;
            newText.TweenAlpha.duration = 0.6f;

            NGUITools.SetEnabled(newText.TweenAlpha, true);
            newText.TweenAlpha.Play(true);
        }

        // Every message restarts the inactivity timer, so a steady stream keeps Partial visible.
        LastActivityTime = Time.time;
        NumLinesOfChat++;
    }

    internal void CloseButtonPressed()
    {
        State = ChatLogState.Closed;
        // Locked stops later messages from popping the log into Partial until OnChatBubbleClick or
        // the mediator's CloseChat clears it.
        Locked = true;
    }

    internal ChatLogState State
    {
        get
        {
            return _state;
        }
        set
        {
            // Setting the current state again does nothing and dispatches no signal.
            if (_state == value)
            {
                return;
            }

            // AlwaysOpen turns any request into Open. With the log already Open, a request for
            // Closed still reruns GoToOpen and dispatches Open again, because the check above
            // compared against the requested value.
            _state = AlwaysOpen ? ChatLogState.Open : value;

            switch (_state)
            {
                case ChatLogState.Closed:
                    GoToClosed();
                    break;
                case ChatLogState.Open:
                    GoToOpen();
                    break;
                case ChatLogState.Partial:
                    GoToPartial();
                    break;
                default:
                    // _state has already been assigned when this throws for a value outside the
                    // three handled states.
                    throw new NotImplementedException("ChatLogState not handled");
            }

            // Listeners receive the state that resulted, which can differ from the one requested.
            StateChangeSignal.Dispatch(_state);
        }
    }

    void GoToClosed()
    {
        // With AlwaysOpen set, nothing is hidden even though _state reads Closed.
        if (AlwaysOpen)
        {
            return;
        }

        MathUtilities.SetLocalPosition(gameObject.transform, -2000.0f);

        TextInputControl.Width = DefaultInputWidth;

        NGUITools.SetEnabled(TextInputScrim.gameObject, false);
        TextInputControl.SetStrokeColor(Color.white, false);
        // Only the prompt is cleared here. activeChannel is kept, so the next GoToOpen restores
        // that channel's prompt and colour.
        TextInputControl.Prompt = string.Empty;

        MathUtilities.SetLocalPosition(TextInputControl.transform, -2000.0f);

        NGUITools.SetEnabled(FullScreenScrim, false);
    }

    void GoToPartial()
    {
        if (AlwaysOpen)
        {
            return;
        }

        // Partial shows the log in place but read-only: no resizer or close button, half alpha, a
        // fixed stretch of 0.115, and the input parked off screen.
        gameObject.transform.localPosition = DisplayPosition;

        NGUITools.SetEnabled(Resizer, false);
        NGUITools.SetEnabled(CloseButton, false);
        RootPanelAlpha.alpha = 0.5f;


        TextInputControl.SetStrokeColor(Color.white, false);

        MathUtilities.SetLocalPosition(TextInputControl.transform, -2000.0f);

        NGUITools.SetEnabled(TextInputScrim.gameObject, false);
        ChatLogBackground.GetComponent<UIStretch>().relativeSize.y = 0.115f;
        // The background and the draggable panel are disabled, so the faded rows cannot be dragged
        // or scrolled.
        ChatLogBackground.enabled = false;
        DraggablePanel.enabled = false;

        // Keep the internal background (for the table) on the left
        MathUtilities.SetLocalPosition(DraggablePanel.transform, DraggablePanel.transform.localPosition.x, 0f);

        // Rows already in the log get the same fade as new rows do in Partial.
        ChatLogMessage[] messages = ChatLogTable.GetComponentsInChildren<ChatLogMessage>();
        foreach (ChatLogMessage message in messages)
        {
            message.TweenAlpha.from = 1.0f;
            message.TweenAlpha.to = 0.5f;
            message.TweenAlpha.delay = 3.0f;
            message.TweenAlpha.duration = 0.6f;

            NGUITools.SetEnabled(message.TweenAlpha, true);
            message.TweenAlpha.Play(true);
        }

        NGUITools.SetEnabled(FullScreenScrim, false);
    }

    void GoToOpen()
    {
        // GoToOpen has no AlwaysOpen early return, so it is the path every AlwaysOpen state change
        // ends on.
        gameObject.transform.localPosition = DisplayPosition;

        if (string.IsNullOrEmpty(TextInputControl.Text))
        {
            // With an empty input, one backspace returns to the Guild channel. The mediator's
            // Update reads this flag.
            nextBackspaceBacksOut = true;
        }

        ChatLogBackground.enabled = true;

        SetChannelPromptAndColor(activeChannel, whisperTarget);

        NGUITools.SetEnabled(Resizer, !AlwaysOpen);
        NGUITools.SetEnabled(CloseButton, !AlwaysOpen);
        RootPanelAlpha.alpha = 1f;
        // This reapplies the size the user chose, undoing the fixed 0.115 set by GoToPartial.
        ChatLogBackground.GetComponent<UIStretch>().relativeSize.y = RelativeSizeY;
        DraggablePanel.showScrollBars = UIDraggablePanel.ShowCondition.OnlyIfNeeded;
        DraggablePanel.enabled = true;

        NGUITools.SetEnabled(TextInputScrim.gameObject, true);


        ChatLogMessage[] messages = ChatLogTable.GetComponentsInChildren<ChatLogMessage>();
        foreach (ChatLogMessage message in messages)
        {
            // Setting both ends of the tween to 1 and resetting it shows every row at full alpha
            // again.
            message.TweenAlpha.to = 1.0f;
            message.TweenAlpha.from = 1.0f;
            message.TweenAlpha.Reset();
        }

        Screen.lockCursor = false;

        MathUtilities.SetLocalPosition(TextInputControl.transform, 0.0f);
        UpdateTextWidth();
        TextInputControl.FocusField();
        // Update refits the clip region and input width on its next pass.
        forceUpdate = true;

        // The mediator sets RequiresFullScreenScrim from ChatLogScrimRequiredSignal.
        if (RequiresFullScreenScrim)
        {
            NGUITools.SetEnabled(FullScreenScrim, true);
        }
    }

    internal void SetChannelPromptAndColor(ChatMessageChannel channel, Tuple2<Guid, string> whisperTarget = null)
    {
        // activeChannel is always updated, even when the whisper case below leaves the prompt
        // unchanged because no target was given.
        Color textColor = GlobalResources.GetGlobalResources().ChatColors.GetColorForChannel(channel);
        switch (channel)
        {
            case ChatMessageChannel.PersonalWhisper:
                if (whisperTarget != null)
                {
                    TextInputControl.Prompt = string.Format(LocDataManager.GetString(LocStrings.ChatDisplayQueryPromptWhisperFormat), whisperTarget.Second);
                    TextInputControl.SetStrokeColor(textColor, true);
                }
                break;
            
            case ChatMessageChannel.Guild:
                TextInputControl.SetStrokeColor(Color.white, false);
                TextInputControl.Prompt = string.Empty;
                break;
            default:
                // Other channels use the enum name as the prompt, for example "Team:", coloured
                // for that channel.
                TextInputControl.Prompt = string.Concat(channel.ToString(), ":");
                TextInputControl.SetStrokeColor(textColor, true);
                break;
        }

        activeChannel = channel;
    }

    public void OnEnterKey()
    {
        // Enter opens from Partial or Closed and closes from Open, which also clears the input
        // prompt.
        switch (State)
        {
            case ChatLogState.Partial:
            case ChatLogState.Closed:
                State = ChatLogState.Open;
                break;
            case ChatLogState.Open:
                State = ChatLogState.Closed;
                break;
        }
    }

    public void OnBackSlash()
    {
        // The backslash opens the log only while the input is disabled, and then prefills "/" to
        // begin a command.
        if (!TextInputControl.enabled)
        {
            OnEnterKey();
            TextInputControl.Text = "/";
        }
    }

    public void OnTeamChatKey()
    {
        // The flag makes Update focus the field on the next frame. The channel is set after the
        // state toggle, even if the toggle closed the log.
        TextInputControl.preventBindKeyText = true;
        OnEnterKey();
        SetChannelPromptAndColor(ChatMessageChannel.Team, null);
    }

    public void OnChatKey()
    {
        TextInputControl.preventBindKeyText = true;
        OnEnterKey();
        SetChannelPromptAndColor(ChatMessageChannel.Guild, null);
    }

    public void OnChatBubbleClick()
    {
        switch (State)
        {
            case ChatLogState.Closed:
                // The bubble clears any lock before opening. Closing from here does not lock,
                // unlike CloseButtonPressed.
                if (Locked)
                {
                    Locked = false;
                }
                State = ChatLogState.Open;
                break;
            case ChatLogState.Partial:
            case ChatLogState.Open:
                State = ChatLogState.Closed;
                break;
        }
    }
}
