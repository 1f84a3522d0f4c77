/*
 * Base for game states that get per-frame update and GUI callbacks through injected signals. It
 * subscribes to them once injection completes and unsubscribes when the state is left.
 */
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals;
using UnityEngine;

public class GameStateBase
{
    public bool AllowBackgroundLoading;
    public bool AllowFullScreenInWebPlayer;
    public bool Initialized;
    public bool Injected;

    [Inject]
    public OnGuiSignal OnGuiSignal { get; set; }
    [Inject]
    public OnUpdateSignal OnUpdateSignal { get; set; }

    [PostConstruct]
    public void PostConstruct()
    {
        OnUpdateSignal.AddListener(OnUpdate);
        OnGuiSignal.AddListener(OnGUI);
        Injected = true;
    }

    public virtual void OnGUI()
    {
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnEnterGameState()
    {
    }

    /// <summary>
    /// A subclass that overrides this must call the base, or OnUpdate and OnGUI keep firing after
    /// the state is left.
    /// </summary>
    public virtual void OnLeaveGameState()
    {
        OnUpdateSignal.RemoveListener(OnUpdate);
        OnGuiSignal.RemoveListener(OnGUI);
    }

    public virtual void OnLevelWasLoaded()
    {
    }

    public virtual void OnApplicationQuit()
    {
    }
}
