using System;
using System.Collections.Generic;
using System.Linq;
using ZALDATEC;
using Photon;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class BotWeaponScript
{
	public AiBot _aiBot;
	public LocalBotPlayer _botPlayer;
	public float currentRecoil;
	public int decalMask;
	public int defaultRaycastMask;
	public GameSession gameSession;
	public string Id;
	public int ignoreRaycastMask;
	public int layerMask;
	public int weaponHitMask;
	public int weaponTargetMask;
	/// <summary>
	/// A const is copied into every assembly that reads it, so changing it requires rebuilding
	/// those readers.
	/// </summary>
	public const float MAX_RECOIL = 12f;
	public string ArmsAnimationTag;
	public WeaponSlots AssignedSlot;
	public GameObject CrosshairPrefab;
	public AnimationCurve RecoilPathX;
	public AnimationCurve RecoilPathY;
	public AnimationCurve RecoilBoundsWidth;
	public AnimationCurve RecoilBoundsHeight;
}
