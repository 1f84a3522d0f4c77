/*
 * On entry, clears all popups through PopupLayerMediator.veryNiceInstance when it exists, then
 * dispatches the injected login signal; this state draws nothing itself.
 */
using UnityEngine;

public class SteamLoginGameState : GameStateBase
{
	public SteamLoginGameState()
	{
	}

    #region Injections

    [Inject]
    public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal
    {
        get;
        set;
    }

    [Inject]
    public BaseLoginSignal SteamLoginSignal
    {
        get;
        set;
    }

	#endregion

	public override void OnEnterGameState()
	{
		if (PopupLayerMediator.veryNiceInstance != null)
		{
			PopupLayerMediator.veryNiceInstance.ClearAllPopups ();
		}
		SteamLoginSignal.Dispatch ();
	}
}
