/*
 * Sends the command string to the lobby client and stays retained until its callback reports the
 * outcome: Cancel when handled, Release when not.
 */
using strange.extensions.command.impl;

//Sends command strings to lobby server
public class SendCommandToLobbyServerCommand : Command
{
    [Inject]
    public string CommandString { get; set; }

    [Inject]
    public LobbyClient LobbyClient { get; set; }

    public override void Execute()
    {
        Retain();

        LobbyClient.SendCommand(CommandString, handled =>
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
