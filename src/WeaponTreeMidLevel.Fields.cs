using UnityEngine;
using Twitch;
using strange.extensions.signal.impl;

public partial class WeaponTreeMidLevel
{
	public UITexture Image;
	public UIButton BackButton;
	public UIButton SellButton;
	public UITextField SellButtonText;
	public UIButton ConvertOXPButton;
	public GameObject WeaponNode;
	public GameObject HoverState;
	public GameObject EquippedState;
	public UISprite WeaponBorder;
	public GameObject Nodes;
	public GameObject Lines;
	public UITextField WeaponName;
	public UITextField WeaponCategory;
	public UITextField WXPValue;
	public UITextField BackText;
	public UITextField GXPValue;
	public UITextField OXPValue;
	public UITextField CoinValue;
	public UITextField TotalValue;
	public Signal<string> MidLevelWeaponSelectedSignal;
}
