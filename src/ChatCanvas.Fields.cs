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

public partial class ChatCanvas
{
	public ChatMessageChannel activeChannel;
	public float heightPerTextElement;
	public bool isTakingInput;
	public float lastActivityTime;
	public Transform messagesContainer;
	/// <summary>
	/// Queue order: the oldest message is dequeued first.
	/// </summary>
	public Queue<Text> messagesList = new Queue<Text>();
	public float miniHeight;
	public bool shouldFadeByIdle;
	public float spamDetectTime;
	public int spamNumWarnings;
	public float spamTimerTime;
	public Text templateText;
	public bool wasTakingInput;
	public GameObject chatObjects;
	public RectTransform chatRoot;
	public GameObject inputArea;
	public Image fullBG;
	public InputField messageInputField;
	public Text placeholderText;
	public Text chatTypeText;
	public CanvasGroup scrollBarCanvasGroup;
	private float scrollBarCanvasGroupDesignerAlpha;
	public CanvasGroup messagesContainerCanvasGroup;
	public ScrollRect messagesScrollView;
	public float idleHoldTime;
	public float idleFadeTime;
	public int maxTextElements;
	public List<ChatMessageChannel> richTextEnabledChannels = new List<ChatMessageChannel>();
	/// <summary>
	/// Queue order: the earliest recorded time is dequeued first.
	/// </summary>
	private Queue<float> spamMessageHistoricTimes = new Queue<float>();
	public int maxSpamMessagesOverTime;
	public float spamTimeout;
	public CanvasGroup mainCanvasGroup;
}
