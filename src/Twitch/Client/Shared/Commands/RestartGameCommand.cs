/*
 * Restarts in a web player by calling the page's ForcePageRefresh script; on other platforms it
 * simply quits the application.
 */
using UnityEngine;

namespace Twitch.Client.Shared.Commands
{
    public class RestartGameCommand : strange.extensions.command.impl.Command
    {
        public override void Execute()
        {
            if(Application.isWebPlayer){
                Application.ExternalEval ("ForcePageRefresh();");
            }
            else{
                Application.Quit ();
            }
        }
    }
}
