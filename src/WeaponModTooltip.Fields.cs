using UnityEngine;
using System.Collections.Generic;
using Twitch;

public partial class WeaponModTooltip
{
	public UITextField Name;
	public UITextField Description;
	/// <summary>
	/// A float next to the text fields; UpperArea is a Transform, while the other areas are
	/// GameObjects.
	/// </summary>
	public float DescriptionWordWrap;
	public UITextField SpecsLabel;
	public UITextField SpecValues;
	public UITextField SpecBadValues;
	public UITextField XPValue;
	public UITextField CoinValue;
	public UITextField LockedText;
	public Transform UpperArea;
	public GameObject MidArea;
	public GameObject LowerArea;
	public GameObject XpArea;
	public GameObject CoinArea;
	public GameObject Coin;
	public UISprite Border;
	public UITexture Image;
}
