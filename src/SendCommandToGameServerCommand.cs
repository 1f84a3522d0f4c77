/*
 * Forwards the command string to the current game session. The retained command ends with Cancel
 * when the session reports it handled, and with Release when it does not or when no session
 * exists.
 */
using strange.extensions.command.impl;
using Twitch.Client.Shared.Model;

//Sends command strings to game server
public class SendCommandToGameServerCommand : Command
{
    [Inject]
    public string CommandString { get; set; }

    [Inject]
    public GameStateModel GameStateModel { get; set; }

    public override void Execute()
    {
        Retain();

        GameSession gameSession = GameSession.Instance;
        if (gameSession == null)
        {
            Release();
            return;
        }

        gameSession.SendCommand(CommandString, handled =>
        {
            if (handled)
            {
                Cancel();
            }
            else
            {
                Release();
            }
        });
    }
}
