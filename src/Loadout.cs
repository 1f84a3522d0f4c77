/*
 * Puts the loadout into a weapons-only mode by disabling the button bar and passing the
 * reduced-functionality flag to itself and its details panel.
 */
using System.Runtime.CompilerServices;
using Twitch;
using UnityEngine;

public partial class Loadout : Navigable
{
	public Loadout()
	{
	}

	public void WeaponsOnly(bool reducedFunctionality = false)
	{
		NGUITools.SetEnabled(this.ButtonBar, false);
		this.DetailsPanel.ReducedFunctionality = reducedFunctionality;
		this.ReducedFunctionality = reducedFunctionality;
	}
}
