/*
 * Writes the command string to the chat log, prefixed with "Unhandled Command: " and shown in the
 * global error chat colour.
 */
using strange.extensions.command.impl;
using Twitch.Client.Shared.Model;

//Logs if there is an unhandled command string
public class UnhandledCommandCommand : Command
{
    [Inject]
    public string CommandString { get; set; }

    [Inject]
    public AddMessageToChatLogSignal AddMessageToChatLogSignal { get; set; }

    public override void Execute()
    {
		AddMessageToChatLogSignal.Dispatch(string.Format("Unhandled Command: {0}", CommandString), GlobalResources.GetGlobalResources().ChatColors.Error);
    }
}
