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
	public List<Text> messagesList;
	public float miniHeight;
	public bool shouldFadeByIdle;
	public float spamDetectTime;
	public int spamNumWarnings;
	public float spamTimerTime;
	public Text templateText;
	public bool wasTakingInput;
}
