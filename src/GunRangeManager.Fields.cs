using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class GunRangeManager
{
	public bool _isInFrontOfRange;
	public Material BulletHoleMaterial;
	public bool ChangingLoadout;
	public GUIStyle closeButtonStyle;
	public int DistanceIndex;
	public List<string> dummyDamages;
	public GameObject DummyPlayerContainer2;
	public bool firstRun;
	public UI_GunRange gunRangeUI;
	public int headShots;
	public bool infiniteAmmo;
	/// <summary>
	/// Static and shared by all instances; null until assigned.
	/// </summary>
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
	public GameObject DummyPlayerContainer;
	/// <summary>
	/// DistanceIndex is a plain int, and nothing here bounds it to this array's length.
	/// </summary>
	public int[] Distances;
	/// <summary>
	/// Created empty. Int keys are unique, so each key holds at most one glowline.
	/// </summary>
	public Dictionary<int, GunRangeGlowline> glowlines = new Dictionary<int, GunRangeGlowline>();
	public GameObject TargetSlider;
	public Vector3 SliderEndPos;
	public float BottomY;
	public DummyRemotePlayer[] DummyPlayers;
	public DummyRemotePlayer[] DummyPlayers2;
	public string lastWeaponId;
	public Vector3 RangeOrigin;
	public GunRangeTargetCamera TargetCamera;
	public Texture2D CloseButtonTexture;
}
