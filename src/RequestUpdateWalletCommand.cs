/*
 * Dispatches UpdateWalletSignal with no arguments and leaves the wallet refresh to that signal's
 * listeners.
 */
using strange.extensions.command.impl;
using Twitch.DataContracts;

public class RequestUpdateWalletCommand : Command
{
    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    #region Command Execution
    public override void Execute()
    {
        UpdateWalletSignal.Dispatch();
    }
    #endregion Command Execution
}
