/*
 * Exits the game: in a web player it sends the parent page to the site root through JavaScript,
 * otherwise it quits the application.
 */
using Twitch;
using UnityEngine;

namespace Twitch.Client.Shared.Commands
{
    public class ExitGameCommand : strange.extensions.command.impl.Command
    {
        public override void Execute()
        {
            if (Application.isWebPlayer) {
                Application.ExternalEval ("window.parent.location.href = '/';");
            } else {
                Application.Quit ();
            }
        }
    }
}
