using strange.extensions.command.impl;

/// <summary>
/// Runs when the game session context is removed; it holds the session UI root that
/// GameSessionStartCommand binds, and does nothing on its own.
/// </summary>
public class GameSessionContextRemovedCommand : Command
{
    [Inject]
    public SessionUIRoot SessionUI { get; set; }
}
