/*
 * Connects the scoreboard view to the game session, hidden at first and told when a session
 * starts.
 */
using UnityEngine;
using Twitch;

public partial class ScoreboardMediator : GameSessionMediator
{
    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        view.IsVisible = false;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnGameSessionStarted(GameTypes gameType)
    {
        view.OnGameSession();
    }
}
