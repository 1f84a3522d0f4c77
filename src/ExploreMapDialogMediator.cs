/*
 * On registration it moves navigation and the menu camera to game-mode selection and picks a
 * header for bot or human play. It then wires each map button to start a match on a fixed map
 * name. SetupMapData chooses between two match-data types by its tdMode flag and passes the result
 * to the game-state signal. The return button re-enables navigation and dispatches the dialog
 * signal again.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.Client.Shared.Model;
using UnityEngine;

public partial class ExploreMapDialogMediator : Mediator
{
	public ExploreMapDialogMediator()
	{
	}

	public override void OnRegister()
	{
		this.NavigationSignal.Dispatch(NavigableType.GameModeSelection, false);
		this.MainMenuCameraSignal.Dispatch(MainMenuCamera.GAME_MODE_SELECTION);
		base.OnRegister();
		// The header text depends only on whether the view is set to use bots.
		if (this.view.UseBots)
		{
			this.view.HeaderText.text = LocDataManager.GetString(LocStrings.Explore_AI);
		}
		else
		{
			this.view.HeaderText.text = LocDataManager.GetString(LocStrings.Explore_Humans);
		}
		UIEventListener.Get(this.view.ReturnToCustomGameButton).onClick += new UIEventListener.VoidDelegate(this.ReturnToCustomGame);
		UIEventListener.Get(this.view.SlumsButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "DM-Slums", false));
		UIEventListener.Get(this.view.CourtyardButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "courtyard", false));
		UIEventListener.Get(this.view.BurninatorButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "DM-Burninator", false));
		UIEventListener.Get(this.view.DryRunButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "DirtyRiver", false));
		// Probetown always starts in td mode, whatever UseBots says.
		UIEventListener.Get(this.view.ProbetownButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "Probetown", true));
		UIEventListener.Get(this.view.TurbineButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "turbine", false));
		UIEventListener.Get(this.view.ShortestYardButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "firstblood", false));
		// With bots, the LastResort button is hidden and never receives a click handler.
		if (this.view.UseBots)
		{
			this.view.LastResortButton.gameObject.SetActive(false);
		}
		else
		{
			UIEventListener.Get(this.view.LastResortButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "IsleKillya", false));
		}
		// Graveyard uses td mode exactly when bots are in use.
		UIEventListener.Get(this.view.GraveyardButton.gameObject).onClick += new UIEventListener.VoidDelegate((GameObject obj) => this.SetupMapData(null, "Graveyard", this.view.UseBots));
	}

	private void SetupMapData(WeaponDefinition weapDef = null, string selectedMap = null, bool tdMode = false)
	{
		if (!tdMode)
		{
			this.GoToGameStateSignal.Dispatch(new GameStateAIMatchData(weapDef, selectedMap, this.view.UseBots));
		}
		else
		{
			// The td path always passes true as the third argument, so UseBots does not reach it.
			this.GoToGameStateSignal.Dispatch(new GameStateTdAIMatchData(weapDef, selectedMap, true));
		}
	}

	private string GetDescription(GameTypes type)
	{
		// Takes two lookups: the game type's default variation id, then that variation's
		// description.
		int defaultVariation = GlobalGameData.Data.GameTypeDefinitions[type].DefaultVariation;
		return GlobalGameData.Data.GameVariationsByID[defaultVariation].Description;
	}

	private void ReturnToCustomGame(GameObject obj)
	{
		List<bool> args = new List<bool>
		{
			false,
			false
		};
		// Navigation is re-enabled before the dialog signal is sent with its two false flags.
		this.NavigationSignal.Dispatch(NavigableType.GameModeSelection, true);
		this.ShowExploreMapDialog.Dispatch(args);
	}

	public override void OnRemove()
	{
		base.OnRemove();
	}
}
