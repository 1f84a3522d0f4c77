using UnityEngine;
using Twitch.DataContracts;
using Twitch;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using System;

public partial class CrateDetailsPanel
{
	public string ID;
	/// <summary>
	/// Static, so every panel shares one value and Unity does not serialize it. It is null until
	/// code assigns it.
	/// </summary>
	public static string PrefabPath;
	public UITexture Texture;
	public UITextField NameLabel;
	public UITextField DescriptionLabel;
	public UITextField LevelLabel;
	public UITextField TierLabel;
	public GameObject ShopButtons;
	public UIButton ShopBuyWithCoinsButton;
	public UIButton ShopBuyWithGoldButton;
	public UIButton ShopPreviewButton;
}
