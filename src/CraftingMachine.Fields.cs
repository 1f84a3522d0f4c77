using System;
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using Twitch.DataContracts.Profile;

public partial class CraftingMachine
{
	public GameObject BurnCharmOneParticle;
	public GameObject BurnCharmTwoParticle;
	public GameObject BurnItemParticle;
	public UIPanel ComponentPanel;
	public Color CraftButtonDisabledTextColor;
	public float elapsedTime; // also: int=7
	public GameObject FizzleParticle;
	public bool isFuseTweening;
	public GameObject NoChangeParticle;
	public UITextField ResultText;
	public UITextField CoinAmount;
	public UITextField GoldAmount;
	public UITextField LuckyCharmOneCost;
	public UITextField LuckyCharmTwoCost;
	public Material RedText;
	public Material WhiteText;
	public UIPanel LaserPanel;
	public GameObject LaserbeamParticle;
	public GameObject PricesGO;
	public UIButton CraftButton;
	public CraftingMachineItemTile BaseItemTile;
	public CraftingMachineItemTile SacrificeItemTile;
	public GameObject BaseItemSelected;
	public GameObject SacrificeItemSelected;
	public GameObject LuckyCharmOneItemTile;
	public GameObject LuckyCharmTwoItemTile;
	public GameObject LuckyCharmOneSelected;
	public GameObject LuckyCharmTwoSelected;
	public GameObject BuyLuckyCharmOneButton;
	public GameObject BuyLuckyCharmTwoButton;
	public GameObject UndoBaseItemButton;
	public GameObject UndoSacrificeItemButton;
	public GameObject UndoLuckyCharmOneButton;
	public GameObject UndoLuckyCharmTwoButton;
	private Vector4 startingLaserClipRange;
	private Vector4 startingComponentClipRange;
	public GameObject CharmActiveSprite;
	public GameObject CharmInactiveSprite;
	public GameObject ProtectionActiveSprite;
	public GameObject ProtectionInactiveSprite;
	public UITextField LuckyCharmOneText;
}
