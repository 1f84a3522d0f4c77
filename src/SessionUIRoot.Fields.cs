using System;
using UnityEngine;
using IxroNix;
using IxroNix.Data;
using Twitch.DataContracts;
using Twitch;
using UnityEngine.EventSystems;
using Twitch.DataContracts.GameServer;
using Cinemachine;

public partial class SessionUIRoot
{
	public ChatCanvas chat;
	public KillFeedDisplay killFeedDisplay;
}
