/*
 * Passes the command string to HomeServerManager and keeps the command retained until the reply
 * callback ends it: Cancel if handled, Release otherwise.
 */
using strange.extensions.command.impl;

//Sends command strings to HomeServer
public class SendCommandToHomeServerCommand : Command
{
    [Inject]
    public string CommandString { get; set; }

    [Inject]
    public HomeServerManager HomeServerManager { get; set; }

    public override void Execute()
    {
        Retain();

        HomeServerManager.SendCommand(CommandString, handled => 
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
