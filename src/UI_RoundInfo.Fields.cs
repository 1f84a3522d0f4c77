using System.Collections.Generic;
using System.Collections;
using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class UI_RoundInfo
{
	public GameObject anchor;
	public GameObject RoundInfoGO;
	public GameObject PreRoundInfoGO;
	public UIPanelAlpha countdownPanel;
	public UIPanelAlpha setupPanel;
	public UITextField roundTimerTextField;
	public UITextField SetupField;
	public UITextField CountdownSecondsField;
	public UI_RoundInfo_CapturePointBar CaptureBar;
	public RoundState.StateEnum currentRoundState;
	public UI_RoundInfo_Flags Flags;
	public bool hideTimer;
	public int lastSecondsLeft;
	/// <summary>
	/// Null until assigned, and Dequeue on an empty queue throws InvalidOperationException.
	/// </summary>
	public Queue<string> preRoundQueue;
	public float preRoundTextShownAt;
	public float roundEndTime;
	public UI_RoundInfo_Teams Teams;
}
