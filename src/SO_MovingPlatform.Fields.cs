using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;
using ZALDATEC;

public partial class SO_MovingPlatform
{
	public AudioItem ArrivalSound;
	public Vector3 basePosition;
	public int clientId;
	public AnimationClip IdleAnimationClip;
	public bool isTriggered;
	public Animation LinkedAnimation;
	public Action onPlatformArrived;
	public Action onPlatformResetStart;
	public float stateT;
	public float timeTillTrigger;
	public AudioItem travelToAAudioItem;
	public AudioItem TravelToASound;
	public AudioItem travelToBAudioItem;
	public AudioItem TravelToBSound;
	public AnimationClip TravelDownAnimationClip;
	public AnimationClip TravelUpAnimationClip;
}
