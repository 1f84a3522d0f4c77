/*
 * Drives the end-of-round screen. It hooks the quit, weapon arrow and main arrow buttons and
 * listens for the end-of-round loot signal. On that signal it binds the loot to the view and
 * records each awarded avatar part in AvatarPartDrops. The weapon arrows step the view's weapon
 * index and redraw the weapon XP, and the main arrows switch between the rewards pane and the
 * scoreboard.
 */
using Twitch.Client.Shared.Model;
using Twitch.DataContracts;
using UnityEngine;
using Twitch;
using UI;

public partial class EndOfRoundScreenMediator : GameSessionMediator
{
    #region mediator methods

    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        UIEventListener.Get(view.QuitButton.gameObject).onClick += (GameObject obj) =>
        {
            GameSession.Instance.Quitting = true;
            GoToGameStateSignal.Dispatch(new GameStateMainMenuData());
        };

        UIEventListener.Get(view.WeaponArrowLeft.gameObject).onClick +=
            delegate(GameObject obj)
        {
            // IncrementIndex wraps an index below zero to the last weapon. ShowWeaponXP wraps an
            // index past the end by modulo.
            view.IncrementIndex(-1);
            view.UpdateWeaponXP();
        };

        UIEventListener.Get(view.WeaponArrowRight.gameObject).onClick +=
            delegate(GameObject obj)
        {
            view.IncrementIndex(1);
            view.UpdateWeaponXP();
        };

        UIEventListener.Get(view.MainArrowLeft.gameObject).onClick += OnMainArrowClick;
        UIEventListener.Get(view.MainArrowRight.gameObject).onClick += OnMainArrowClick;

        EndOfRoundLootSignal.AddListener(OnEndOfRound);
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        EndOfRoundLootSignal.RemoveListener(OnEndOfRound);
    }

    /// <summary>
    /// sets up data on the presentation end screen
    /// </summary>
    /// <param name="roundLoot">Round loot.</param>
    private void OnEndOfRound(LootPackage roundLoot, bool isVictorious)
    {
        view.DataBind(roundLoot, isVictorious);

        // DataBind edits roundLoot in place and removes parts that are already owned or repeated,
        // so only the remaining parts are recorded here.
        foreach (var partID in roundLoot.AvatarParts)
        {
            AvatarPartDrops.AddPart(partID.First);
        }
    }
    #endregion


    #region controls

    // Show/hide scoreboard; one button
    bool showingScoreboard = false;
    void OnMainArrowClick(GameObject go)
    {
        showingScoreboard = !showingScoreboard;
        view.ShowRewards(!showingScoreboard);
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.ShowScoreboard = showingScoreboard;
    }

    #endregion

}
