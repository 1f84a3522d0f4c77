using System.Collections.Generic;
using UnityEngine;
using Twitch;

public partial class WeaponLevelTooltip
{
	public UITextField Name;
	public UITextField Description;
	/// <summary>
	/// A float next to the text fields, unlike the UITextField members around it.
	/// </summary>
	public float DescriptionWordWrap;
	public UITextField SpecsLabel;
	public UITextField SpecValues;
	public UITextField SpecBadValues;
	public UITextField XPValue;
	public UITextField CoinValue;
	public UITextField LockedText;
	public GameObject MidArea;
	public GameObject LowerArea;
	public GameObject XpArea;
	public GameObject CoinArea;
	/// <summary>
	/// Border and Image are components, while the area fields are GameObjects.
	/// </summary>
	public UISprite Border;
	public UITexture Image;
}
