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
	public float elapsedTime; // also: int=6
	public Dictionary<string, UITexture> fancyText;
	public string imageSuffix;
	public int maxPartLevel;
	public int partTier;
	public GameObject resultParticles;
	public int StartingLevelValue;
	public int targetLevelValue;
	public int tweendLevelValue;
}
