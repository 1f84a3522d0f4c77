/*
 * Shows the weapon tree step that points to the lobby. The dialog carries only the targets
 * registered for this step, with no body or OK text. Execute sets the step and event name before
 * base.Execute.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeGoToLobbyCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeGoToLobby);
            d.Step = UITutorialStep.WeaponTreeGoToLobby;
            return d;
        }

        public override void Execute()
        {
            step = UITutorialStep.WeaponTreeGoToLobby;
            KontagentEventName = "first_match_hint";

            base.Execute();
        }
    }
}
