/*
 * Shows the weapon tree lobby intro dialog with localized body and OK text and the targets
 * registered for that step. Execute sets the step and the analytics event name before
 * base.Execute.
 */
namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using Twitch;
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeLobbyIntroCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_LOBBY_INTRO);
            d.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_OK);
            d.Step = UITutorialStep.WeaponTreeLobbyIntro;
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeLobbyIntro);
            return d;
        }

        public override void Execute()
        {
            // These fields are set first so the base command runs with them.
            step = UITutorialStep.WeaponTreeLobbyIntro;
            KontagentEventName = "first_match_click";
            base.Execute();
        }
    }
}
