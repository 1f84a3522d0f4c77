/*
 * Dispatches UpdateAccountNameSignal with no arguments, so the signal's listeners do the actual
 * account name update.
 */
using strange.extensions.command.impl;
using Twitch.DataContracts;

public class RequestUpdateAccountNameCommand : Command
{
    [Inject]
    public UpdateAccountNameSignal UpdateAccountNameSignal { get; set; }

    #region Command Execution
    public override void Execute()
    {
        UpdateAccountNameSignal.Dispatch();
    }
    #endregion Command Execution
}
