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
}
