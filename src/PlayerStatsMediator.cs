/*
 * Sets up the player stats HUD with default health and armor values and a full sprint bar.
 */
using UnityEngine;
using UI;
using Twitch;

public partial class PlayerStatsMediator : GameSessionMediator
{
    #region mediator

    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();

        // This is stored before SetSprint runs, so the full width is read from the untouched bar.
        view.SprintPanelWidth = view.SprintBar.transform.localScale.x;

        view.SetHealthAndArmor(100, 100, 0, 100);

        view.SetSprint(1f, true);
    }

    #endregion

    #region clean up

    public override void OnRemove()
    {
        base.OnRemove();
    }

    #endregion
}
