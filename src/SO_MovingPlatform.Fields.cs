using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;
using ZALDATEC;

public partial class SO_MovingPlatform
{
	public Vector3 basePosition;
	public int clientId;
	public bool isTriggered;
	public float stateT; // also: Vector3=1
	public float timeTillTrigger;
}
