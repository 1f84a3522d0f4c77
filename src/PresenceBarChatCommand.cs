/*
 * Takes an injected chat message and does nothing with it, because Execute is empty.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class PresenceBarChatCommand : Command
{
    #region Injection
    [Inject]
    public string message { get; set; }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
    }
    #endregion Command Execution
}
