using UnityEngine;
using System;
using System.Linq;
using System.Text;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using Quaternion = UnityEngine.Quaternion;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Vector3 = UnityEngine.Vector3;

public partial class BodyPartDetailPanel
{
	public int AvatarPartIndex;
	public string ID;
	public static string PrefabPath;
	public UITexture Texture;
	public UIButton ShopPreviewButton;
	public GameObject ShopButtons;
	public GameObject LoadoutButtons;
	public UITextField Name;
	public UITextField Tier;
	public UITextField Level;
	public UITextField StatName;
	public UITextField StatValue;
	public UIButton ShopBuyButton;
	public UIButton EquipButton;
	public UIButton SellButton;
}
