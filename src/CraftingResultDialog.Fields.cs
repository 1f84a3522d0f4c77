using System;
using System.Collections.Generic;
using System.IO;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class CraftingResultDialog
{
	public AvatarPart AvatarPartResult;
	public float elapsedTime;
	public Dictionary<string, UITexture> fancyText;
	public string imageSuffix;
	public int maxPartLevel;
	public int partTier;
	public GameObject resultParticles;
	public int StartingLevelValue;
	public int targetLevelValue;
	public int tweendLevelValue;
	public GameObject Good;
	public GameObject Great;
	public GameObject Excelent;
	public GameObject TierUp;
	public GameObject LevelUp;
	public GameObject TierUpParticles;
	/// <summary>
	/// Private and not marked SerializeField, so Unity never fills resultText from the Inspector.
	/// It stays null until code assigns it.
	/// </summary>
	private GameObject resultText;
	public UITexture PartImage;
	public UIButton EquipButton;
	public UIButton CloseButton;
	public UITextField ItemNameLabel;
	public UITextField TierLabel;
	public UITextField StatLabel;
	public Renderer BurstRenderer;
	public Renderer LensFlareRenderer;
	/// <summary>
	/// Also private and not serialized, so elapsedDelta starts at 0.
	/// </summary>
	private float elapsedDelta;
}
