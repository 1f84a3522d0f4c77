/*
 * Shows the weapon tree lobby conclusion dialog with localized body and OK text and the targets
 * registered for that step. Execute sets the step and analytics event name before running the base
 * command.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeLobbyConclusionCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_LOBBY_CONCLUSION);
            d.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_OK);
            d.Step = UITutorialStep.WeaponTreeLobbyConclusion;
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeLobbyConclusion);
            return d;
        }

        public override void Execute()
        {
            // The step and event name must be in place before base.Execute runs.
            step = UITutorialStep.WeaponTreeLobbyConclusion;
            KontagentEventName = "lobby_explanation_click";
            base.Execute();
        }
    }
}
