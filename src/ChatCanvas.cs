/*
 * Drives an in-game chat panel. It shows or hides the input row and message list, formats each
 * ChatMessage by channel into a Text cloned from a template, and routes typed input to slash
 * commands or to sending. Typed text arrives through the end-edit listener added in Start and goes
 * to ProcessAndSendMessage. From there it either runs HandleCommand as a coroutine or passes spam
 * checks and is sent to the lobby client and game session. Messages live in a bounded queue whose
 * total height sizes the chat root. Update fades the message list after an idle period while chat
 * is in mini mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxroNix.UtilityTG;
using Twitch;
using Twitch.DataContracts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class ChatCanvas : MonoBehaviour
{
	/// <summary>
	/// The setter acts only when the value changes, so assigning the current value does nothing.
	/// </summary>
	public bool IsTakingInput
	{
		get
		{
			return this.isTakingInput;
		}
		set
		{
			if (value && !this.isTakingInput)
			{
				this.SetTakeInput();
			}
			else if (!value && this.isTakingInput)
			{
				this.HideInput();
			}
		}
	}

	/// <summary>
	/// Copied from isTakingInput at the end of each Update, so code running earlier in the next
	/// frame sees the previous frame's value.
	/// </summary>
	public bool WasTakingInput
	{
		get
		{
			return this.wasTakingInput;
		}
	}

	public int SpamNumWarnings
	{
		get
		{
			return this.spamNumWarnings;
		}
		set
		{
			this.spamNumWarnings = value;
		}
	}

	/// <summary>
	/// Uses activeInHierarchy, so this is also false when a parent object is inactive.
	/// </summary>
	private bool chatIsShowing
	{
		get
		{
			return this.chatObjects.gameObject.activeInHierarchy;
		}
	}

	private void Start()
	{
		this.ChatIsMuted = false;
		this.activeChannel = ChatMessageChannel.All;
		// Keeps the alpha set in the scene so a full show can restore it after mini mode sets the
		// scrollbar alpha to zero.
		this.scrollBarCanvasGroupDesignerAlpha = this.scrollBarCanvasGroup.alpha;
		this.placeholderText.text = LocDataManager.GetString(LocStrings.CHAT_PLACEHOLDER);
		this.messageInputField.onEndEdit.AddListener(delegate(string s)
		{
			// If the edit ended while the event system was changing selection, the text is not
			// sent. Within a game session the chat simply collapses to mini mode.
			if (!EventSystem.current.alreadySelecting)
			{
				// Input is ignored while the main canvas group is under half opacity.
				if (this.mainCanvasGroup.alpha < 0.5f)
				{
					return;
				}
				this.ProcessAndSendMessage(s);
				this.messageInputField.text = string.Empty;
				// With no game session the input stays open for the next message. In a session the
				// chat collapses after sending.
				if (GameSession.Instance == null)
				{
					this.SetTakeInput();
				}
				else
				{
					this.ShowChat(false, ChatMessageChannel.All);
				}
			}
			else if (GameSession.Instance != null)
			{
				this.ShowChat(false, ChatMessageChannel.All);
			}
		});
	}

	public void HideInput()
	{
		this.isTakingInput = false;
		this.messageInputField.text = string.Empty;
		this.messageInputField.interactable = false;
		this.inputArea.gameObject.SetActive(false);
		// Recomputed after isTakingInput is cleared, so the 40-unit input allowance drops out of
		// the height.
		this.chatRoot.sizeDelta = new Vector2(this.chatRoot.sizeDelta.x, this.GetDesiredChatRootHeight());
	}

	private void SetTakeInput()
	{
		this.isTakingInput = true;
		this.messageInputField.interactable = true;
		this.inputArea.gameObject.SetActive(true);
		// SetSelectedGameObject cannot be called while a selection change is already in progress.
		if (!EventSystem.current.alreadySelecting)
		{
			EventSystem.current.SetSelectedGameObject(this.messageInputField.gameObject);
		}
		// A synthetic click activates the field so it accepts typing right away.
		this.messageInputField.OnPointerClick(new PointerEventData(EventSystem.current));
	}

	private void Update()
	{
		// Uses unscaled time, so the fade ignores timeScale. For example, with idleHoldTime 5 and
		// idleFadeTime 2, 6 seconds after the last message the alpha is 1 - (6 - 5) / 2 = 0.5.
		// From 7 seconds on it clamps to 0.
		if (this.shouldFadeByIdle && Time.unscaledTime - this.lastActivityTime >= this.idleHoldTime)
		{
			float alpha = Mathf.Clamp01(1f - (Time.unscaledTime - (this.lastActivityTime + this.idleHoldTime)) / this.idleFadeTime);
			this.messagesContainerCanvasGroup.alpha = alpha;
		}
		this.wasTakingInput = this.isTakingInput;
	}

	public float GetDesiredChatRootHeight()
	{
		// Height is 10 base, plus 40 when input is open, plus 10 when any message exists, plus
		// each message's preferred height with 3 spacing. The message part is capped at
		// maxTextElements rows of heightPerTextElement + 3. For example, input open and two
		// 20-high messages give 10 + 40 + 10 + 46 = 106.
		float height = 10f;
		if (this.isTakingInput)
		{
			height += 40f;
		}
		if (this.messagesList.Count > 0)
		{
			height += 10f;
		}
		float messagesHeight = 0f;
		foreach (Text text in this.messagesList)
		{
			messagesHeight += text.preferredHeight + 3f;
		}
		messagesHeight = Mathf.Min(messagesHeight, (float)this.maxTextElements * (this.heightPerTextElement + 3f));
		height += messagesHeight;
		return height;
	}

	public void ShowChat(bool fullShow, ChatMessageChannel channel = ChatMessageChannel.All)
	{
		this.chatObjects.gameObject.SetActive(true);
		this.activeChannel = channel;
		// The messages container is active only when there is at least one message.
		this.messagesContainerCanvasGroup.gameObject.SetActive(this.messagesList.Count > 0);
		if (fullShow)
		{
			this.shouldFadeByIdle = false;
			this.messagesContainerCanvasGroup.alpha = 1f;
			this.SetTakeInput();
			this.chatRoot.sizeDelta = new Vector2(this.chatRoot.sizeDelta.x, this.GetDesiredChatRootHeight());
			// Any channel other than Team shows the public label.
			this.chatTypeText.text = ((channel != ChatMessageChannel.Team) ? LocDataManager.GetString(LocStrings.CHAT_PUBLIC) : LocDataManager.GetString(LocStrings.CHAT_TEAM));
			this.chatTypeText.color = GlobalResources.GetGlobalResources().ChatColors.GetColorForChannel(channel);
			this.fullBG.gameObject.SetActive(true);
			this.scrollBarCanvasGroup.alpha = this.scrollBarCanvasGroupDesignerAlpha;
		}
		else
		{
			// Mini mode turns on the idle fade, hides input and background, uses the fixed
			// miniHeight and hides the scrollbar.
			this.shouldFadeByIdle = true;
			this.HideInput();
			this.chatRoot.sizeDelta = new Vector2(this.chatRoot.sizeDelta.x, this.miniHeight);
			this.fullBG.gameObject.SetActive(false);
			this.scrollBarCanvasGroup.alpha = 0f;
		}
	}

	public void HideChat()
	{
		this.chatObjects.gameObject.SetActive(false);
	}

	public bool ChatIsMuted { get; private set; }

	public void AddMessage(ChatMessage chatMessage, bool? overrideEnableRichText = null)
	{
		// The local player's own messages always pass. Chat mute drops only All and Team messages
		// from others, so system and admin channels still show.
		if (chatMessage.SenderId != ProfileManager.Profile.AccountId && this.ChatIsMuted)
		{
			if (chatMessage.Channel == ChatMessageChannel.All || chatMessage.Channel == ChatMessageChannel.Team)
			{
				if ((int)LogObject.LogLevel >= 3)
				{
					Debug.LogFormat("Chat is muted. Ignoring chat message from {0} {1}: {2}", new object[]
					{
						chatMessage.SenderId,
						chatMessage.SenderName,
						chatMessage.Message
					});
				}
				return;
			}
		}
		// Per-session mutes apply only to All and Team messages from a non-empty sender id, and
		// only while the session is connected.
		if (chatMessage.SenderId != Guid.Empty && GameSession.Instance != null && (chatMessage.Channel == ChatMessageChannel.All || chatMessage.Channel == ChatMessageChannel.Team) && GameSession.Instance.Connected && GameSession.Instance.mutedPlayersForThisSession.Contains(chatMessage.SenderId))
		{
			if ((int)LogObject.LogLevel >= 3)
			{
				Debug.LogFormat("Ignoring chat message from {0} {1}: {2}", new object[]
				{
					chatMessage.SenderId,
					chatMessage.SenderName,
					chatMessage.Message
				});
			}
			return;
		}
		string senderName = chatMessage.SenderName;
		string format;
		// In the format, {0} is the sender and {1} the message. Italic or bold tags are added
		// unless the override is explicitly false. System channels show no sender, and admin
		// channels show "ADMIN" alone when the sender id is empty.
		switch (chatMessage.Channel)
		{
		case ChatMessageChannel.SystemChatItalics:
			senderName = "SYSTEM";
			format = ((overrideEnableRichText == null || overrideEnableRichText.Value) ? "<i>{1}</i>" : "{1}");
			break;
		case ChatMessageChannel.SystemChatBold:
			senderName = "SYSTEM";
			format = ((overrideEnableRichText == null || overrideEnableRichText.Value) ? "<b>{1}</b>" : "{1}");
			break;
		case ChatMessageChannel.AdminChatItalics:
			senderName = ((!(chatMessage.SenderId != Guid.Empty)) ? "ADMIN" : (chatMessage.SenderName + " (ADMIN)"));
			format = ((overrideEnableRichText == null || overrideEnableRichText.Value) ? "<i>{0}: {1}</i>" : "{0}: {1}");
			break;
		case ChatMessageChannel.AdminChatBold:
			senderName = ((!(chatMessage.SenderId != Guid.Empty)) ? "ADMIN" : (chatMessage.SenderName + " (ADMIN)"));
			format = ((overrideEnableRichText == null || overrideEnableRichText.Value) ? "<b>{0}: {1}</b>" : "{0}: {1}");
			break;
		case ChatMessageChannel.InputTipMessageItalics:
			format = ((overrideEnableRichText == null || overrideEnableRichText.Value) ? "<i>{1}</i>" : "{1}");
			break;
		default:
			format = "{0}: {1}";
			break;
		}
		string text = string.Format(format, senderName, chatMessage.Message);
		// An explicit override decides rich text. Otherwise it depends on whether the channel is
		// in richTextEnabledChannels.
		this.AddMessage(text, GlobalResources.GetGlobalResources().ChatColors.GetColorForChannel(chatMessage.Channel), (overrideEnableRichText != null) ? overrideEnableRichText.Value : this.richTextEnabledChannels.Contains(chatMessage.Channel));
	}

	/// <summary>
	/// Drops timestamps older than spamDetectTime, then allows sending while at most
	/// maxSpamMessagesOverTime remain. For example, with a window of 3, a max of 4 and times 6.5,
	/// 7.2, 8, 9, 9.5, 10 at time 10, the 6.5 is dropped. Five remain, so the result is false.
	/// </summary>
	public bool CheckSpamQueue()
	{
		while (this.spamMessageHistoricTimes.Count > 0 && this.spamMessageHistoricTimes.Peek() < Time.unscaledTime - this.spamDetectTime)
		{
			this.spamMessageHistoricTimes.Dequeue();
		}
		return this.spamMessageHistoricTimes.Count <= this.maxSpamMessagesOverTime;
	}

	/// <summary>
	/// Strips one leading slash, splits on spaces, and handles a few commands locally. Otherwise it
	/// asks HomeServerManager, LobbyClient and GameSession in that order. The first handler that
	/// reports handled stops the chain, and if none does, "Unknown command" is shown.
	/// </summary>
	private IEnumerator HandleCommand(string cmdmessage)
	{
		if (cmdmessage.StartsWith("/"))
		{
			cmdmessage = cmdmessage.Substring(1);
		}
		if (cmdmessage.Length > 0)
		{
			string[] args = cmdmessage.Split(new char[]
			{
				' '
			});
			bool handledLocally = true;
			string text = args[0];
			if (text != null)
			{
				if (text == "togglewatermarks")
				{
					// The on/off argument is matched case-insensitively.
					string lowerC = (args.Length < 2) ? string.Empty : args[1].ToLowerInvariant();
					if (args.Length < 2 || (lowerC != "on" && lowerC != "off"))
					{
						this.AddMessage(new ChatMessage
						{
							Message = "USAGE /togglewatermarks (on|off)",
							Channel = ChatMessageChannel.InputTipMessageItalics
						}, null);
					}
					else
					{
						// Each overlay found has its Canvas enabled for "on" and disabled for
						// "off".
						BetaScreenOverlay betaOverlay = UnityEngine.Object.FindObjectOfType<BetaScreenOverlay>();
						if (betaOverlay != null)
						{
							betaOverlay.GetComponent<Canvas>().enabled = (lowerC == "on");
						}
						DevOverlay devOverlay = UnityEngine.Object.FindObjectOfType<DevOverlay>();
						if (devOverlay != null)
						{
							devOverlay.GetComponent<Canvas>().enabled = (lowerC == "on");
						}
					}
				}
				else if (text == "toggledebug")
				{
					string lowerC2 = (args.Length < 2) ? string.Empty : args[1].ToLowerInvariant();
					if (args.Length < 2 || (lowerC2 != "on" && lowerC2 != "off"))
					{
						this.AddMessage(new ChatMessage
						{
							Message = "USAGE /toggledebug (on|off)",
							Channel = ChatMessageChannel.InputTipMessageItalics
						}, null);
					}
					else if (UI_ServerRegionManager.Instance != null)
					{
						UI_ServerRegionManager.Instance.ToggleVisibility(lowerC2 == "on");
					}
				}
				else if (text == "mutechat" || text == "unmutechat")
				{
					// "mutechat" and "unmutechat" are told apart by their first letter alone.
					bool doMute = args[0].StartsWith("m");
					if (doMute)
					{
						if (this.ChatIsMuted)
						{
							this.AddMessage(new ChatMessage
							{
								Message = "Chat messages are already muted.",
								Channel = ChatMessageChannel.SystemChatItalics
							}, null);
						}
						else
						{
							this.ChatIsMuted = true;
							this.AddMessage(new ChatMessage
							{
								Message = "Chat has been muted. You will no longer see chat messages from other players.",
								Channel = ChatMessageChannel.SystemChatItalics
							}, null);
						}
					}
					else if (!this.ChatIsMuted)
					{
						this.AddMessage(new ChatMessage
						{
							Message = "Chat messages are already on.",
							Channel = ChatMessageChannel.SystemChatItalics
						}, null);
					}
					else
					{
						this.ChatIsMuted = false;
						this.AddMessage(new ChatMessage
						{
							Message = "Chat has been unmuted. You will now see chat messages from other players.",
							Channel = ChatMessageChannel.SystemChatItalics
						}, null);
					}
				}
				else if (text == "muteplayer" || text == "unmuteplayer")
				{
					bool doMute2 = args[0].StartsWith("m");
					string muteAction = (!doMute2) ? "unmute" : "mute";
					string muteActionProper = (!doMute2) ? "Unmuting" : "Muting";
					// Joins every argument after the command with spaces, so player names
					// containing spaces can be matched.
					string playerNamePattern = (args.Length <= 1) ? null : args.Skip(1).Aggregate((string left, string right) => left + " " + right).Trim();
					// Without scoreboard data the command is not handled here and falls through to
					// the remote handlers.
					if (!(GameSession.Instance != null) || GameSession.Instance.ScoreboardData == null || GameSession.Instance.ScoreboardData.PlayerScores == null)
					{
						handledLocally = false;
					}
					else if (args.Length < 2 || string.IsNullOrEmpty(playerNamePattern))
					{
						this.AddMessage(new ChatMessage
						{
							Message = "No player specified. Please enter part or whole of the target player name.",
							Channel = ChatMessageChannel.SystemChatItalics
						}, null);
					}
					else
					{
						// Case-insensitive substring match on names, excluding the local player's
						// own account.
						List<ScoreboardData.PlayerScore> list = (from p in GameSession.Instance.ScoreboardData.PlayerScores.Select((KeyValuePair<int, ScoreboardData.PlayerScore> p) => p.Value)
						where p.AccountId != ProfileManager.Profile.AccountId && p.Name.ToLowerInvariant().Contains(playerNamePattern.ToLowerInvariant())
						select p).ToList<ScoreboardData.PlayerScore>();
						if (list.Count <= 0)
						{
							this.AddMessage(new ChatMessage
							{
								Message = string.Format("Could not find any player with '{0}' in their name to {1}.", playerNamePattern, muteAction),
								Channel = ChatMessageChannel.SystemChatItalics
							}, null);
						}
						else if (list.Count > 1)
						{
							// Builds the suggestion list. For example, matches A, B and C give
							// "'A', 'B', or 'C'".
							string str = string.Empty;
							for (int i = 0; i < list.Count - 1; i++)
							{
								str += string.Format("'{0}', ", list[i].Name);
							}
							str += string.Format("or '{0}'", list[list.Count - 1].Name);
							this.AddMessage(new ChatMessage
							{
								Message = string.Format("Hmmm, we found {0} players with '{1}' in their name. Did you mean {2}?", list.Count, playerNamePattern, str),
								Channel = ChatMessageChannel.SystemChatItalics
							}, null);
						}
						else
						{
							ScoreboardData.PlayerScore playerScore = list[0];
							if (doMute2)
							{
								if (GameSession.Instance.mutedPlayersForThisSession.Contains(playerScore.AccountId))
								{
									this.AddMessage(new ChatMessage
									{
										Message = string.Format("'{0}' is already muted.", playerScore.Name),
										Channel = ChatMessageChannel.SystemChatItalics
									}, null);
								}
								else
								{
									GameSession.Instance.mutedPlayersForThisSession.Add(playerScore.AccountId);
									this.AddMessage(new ChatMessage
									{
										Message = string.Format("{0} chat messages from '{1}' for this game.", muteActionProper, playerScore.Name),
										Channel = ChatMessageChannel.SystemChatItalics
									}, null);
								}
							}
							else if (!GameSession.Instance.mutedPlayersForThisSession.Contains(playerScore.AccountId))
							{
								this.AddMessage(new ChatMessage
								{
									Message = string.Format("'{0}' is not muted.", playerScore.Name),
									Channel = ChatMessageChannel.SystemChatItalics
								}, null);
							}
							else
							{
								GameSession.Instance.mutedPlayersForThisSession.Remove(playerScore.AccountId);
								this.AddMessage(new ChatMessage
								{
									Message = string.Format("{0} chat messages from '{1}'.", muteActionProper, playerScore.Name),
									Channel = ChatMessageChannel.SystemChatItalics
								}, null);
							}
						}
					}
				}
				else
				{
					handledLocally = false;
				}
			}
			if (handledLocally)
			{
				yield break;
			}
			if (HomeServerManager.Instance != null)
			{
				// The callback sets the nullable, and the coroutine polls it once per frame until
				// a result arrives.
				bool? handled = null;
				HomeServerManager.Instance.SendCommand(cmdmessage, delegate(bool wasHandled)
				{
					handled = new bool?(wasHandled);
				});
				while (handled == null)
				{
					yield return null;
				}
				if (handled != null && handled.Value)
				{
					yield break;
				}
			}
			if (LobbyClient.uglyInstance != null)
			{
				bool? handled2 = null;
				LobbyClient.uglyInstance.SendCommand(cmdmessage, delegate(bool wasHandled)
				{
					handled2 = new bool?(wasHandled);
				});
				while (handled2 == null)
				{
					yield return null;
				}
				if (handled2 != null && handled2.Value)
				{
					yield break;
				}
			}
			if (GameSession.Instance != null)
			{
				bool? handled3 = null;
				GameSession.Instance.SendCommand(cmdmessage, delegate(bool wasHandled)
				{
					handled3 = new bool?(wasHandled);
				});
				while (handled3 == null)
				{
					yield return null;
				}
				if (handled3 != null && handled3.Value)
				{
					yield break;
				}
			}
			this.AddMessage(new ChatMessage
			{
				Message = "Unknown command",
				Channel = ChatMessageChannel.InputTipMessageItalics
			}, null);
		}
	}

	private void ProcessAndSendMessage(string message)
	{
		if (string.IsNullOrEmpty(message))
		{
			return;
		}
		if (message.StartsWith("/"))
		{
			base.StartCoroutine(this.HandleCommand(message));
		}
		else
		{
			// The timestamp is queued before the check, so this message counts toward the limit
			// even if it is rejected.
			this.spamMessageHistoricTimes.Enqueue(Time.unscaledTime);
			// A message is rejected while within spamTimeout of the last warning or when the queue
			// is over its limit. Each rejection restarts that timer, so sending again during the
			// timeout extends it.
			if (Time.unscaledTime < this.spamTimerTime + this.spamTimeout || !this.CheckSpamQueue())
			{
				this.spamTimerTime = Time.unscaledTime;
				this.spamNumWarnings++;
				ChatMessage chatMessage = new ChatMessage();
				chatMessage.Channel = ChatMessageChannel.SystemChatBold;
				// The warning text depends on the running warning count, and any count not listed
				// gets the default text.
				switch (this.spamNumWarnings)
				{
				case 5:
					chatMessage.Message = "Don't spam please (timeout 5 sec)";
					break;
				case 10:
					chatMessage.Message = "For real though, don't spam (timeout 5 sec)";
					break;
				case 20:
					chatMessage.Message = "Seriously, do you not get it? (timeout 5 sec)";
					break;
				case 23:
					chatMessage.Message = "Guess not... (timeout 5 sec)";
					break;
				case 30:
					chatMessage.Message = "Just give up already (timeout 5 sec)";
					break;
				case 33:
					chatMessage.Message = ":( (timeout 5 sec)";
					break;
				case 34:
					chatMessage.Message = ":(:(:( (timeout 5 sec)";
					break;
				case 53:
					chatMessage.Message = "I'm disappointed (timeout 5 sec)";
					break;
				case 100:
					chatMessage.Message = "There is no hope for you (timeout 5 sec)";
					break;
				case 103:
					chatMessage.Message = "I give up (timeout 5 sec)";
					break;
				default:
					chatMessage.Message = "Spamming is not allowed (timeout 5 sec)";
					break;
				}
				this.AddMessage(chatMessage, null);
			}
			else
			{
				SendChatRequest sendChatRequest = new SendChatRequest();
				// Filtered text goes to the lobby client and the game session when each exists. In
				// a session the chat then collapses to mini mode.
				sendChatRequest.Message = FilteredWordManager.FilterWords(message);
				sendChatRequest.Channel = this.activeChannel;
				if (LobbyClient.uglyInstance != null)
				{
					LobbyClient.uglyInstance.SendChat(sendChatRequest.Message, sendChatRequest.Channel);
				}
				if (GameSession.Instance != null)
				{
					GameSession.Instance.SendChat(sendChatRequest.Message, sendChatRequest.Channel);
					this.ShowChat(false, ChatMessageChannel.All);
				}
			}
		}
	}

	public void AddMessage(string message, Color textColor, bool enableRichText)
	{
		this.messagesContainerCanvasGroup.gameObject.SetActive(true);
		this.lastActivityTime = Time.unscaledTime;
		this.messagesContainerCanvasGroup.alpha = 1f;
		Text text = UnityEngine.Object.Instantiate<Text>(this.templateText);
		text.color = textColor;
		text.supportRichText = enableRichText;
		text.text = message;
		text.transform.SetParent(this.messagesContainer, false);
		text.gameObject.SetActive(true);
		this.messagesList.Enqueue(text);
		while (this.messagesList.Count > this.maxTextElements)
		{
			Text oldestText = this.messagesList.Dequeue();
			UnityEngine.Object.Destroy(oldestText.gameObject);
		}
		if (this.isTakingInput)
		{
			this.chatRoot.sizeDelta = new Vector2(this.chatRoot.sizeDelta.x, this.GetDesiredChatRootHeight());
		}
		// Auto-scrolls only when the view was already near the bottom, where 0 is the bottom.
		// Forcing a canvas update before the scroll makes the layout include the new text.
		bool wasNearBottom = this.messagesScrollView.verticalNormalizedPosition < 0.1f;
		if (wasNearBottom)
		{
			Canvas.ForceUpdateCanvases();
			this.messagesScrollView.verticalNormalizedPosition = 0f;
			Canvas.ForceUpdateCanvases();
		}
	}
}
