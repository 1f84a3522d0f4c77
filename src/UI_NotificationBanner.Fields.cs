using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class UI_NotificationBanner
{
	public UITexture Banner;
	public UITexture RewardIcon;
	public UITexture RewardBackground;
	public GameObject RewardEffects;
	/// <summary>
	/// Null until assigned, and indexing past its length throws IndexOutOfRangeException.
	/// </summary>
	public Texture2D[] MultiKillTextures;
	public Texture CoinIcon;
	public Texture XPIcon;
	public UIAnchor TopAnchor;
	public float startingRewardIconX;
	public float startingRewardEffectX;
	public Texture2D BackstabTexture;
	public Texture2D HeadshotTexture;
	public float hideSpecialAt;
	public Texture2D HolidayDropTexture;
	public float HolidayDropUnwrappedIconX;
	public Texture2D HolidayDropUnwrappedTexture;
	public string imageSuffix;
	public AudioItem InventoryFullSound;
	public Texture2D InventoryFullTexture;
	public int inventoryPartsAwarded;
	public bool loadingImages;
	public Texture2D NutshotTexture;
	public List<Tuple2<MeshRenderer, Color>> rewardEffectRenderers;
	/// <summary>
	/// Null until assigned, and Dequeue on an empty queue throws InvalidOperationException.
	/// </summary>
	public Queue<string> rewardIconQueue;
	public AudioItem RewardSound;
	public Texture2D RewardTexture;
	public float SecondsToShowKillBanner;
	public float SecondsToShowRewardBanner;
	public float TutorialTopAnchorY;
}
