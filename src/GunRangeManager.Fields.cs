using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class GunRangeManager
{
	public bool _isInFrontOfRange;
	public bool ChangingLoadout;
	public GUIStyle closeButtonStyle;
	public int DistanceIndex;
	public List<string> dummyDamages;
	public GameObject DummyPlayerContainer2;
	public bool firstRun;
	public UI_GunRange gunRangeUI;
	public int headShots;
	public bool infiniteAmmo;
	public static GunRangeManager Instance;
	public Player lastPlayerShotAt;
	public float lastTimeToKill;
	public int nutShots;
	public int playerHits;
	public Vector3 RangeForward;
	public List<string> scores;
	public int shotsFired;
	public int targetHits;
	public bool targettingDummy;
	public float timeToKillStartedAt;
	public float TopY;
	public bool updateScores;
	public bool UseDummyPlayerContainer2;
}
