/*
 * Shows the weapon tree high-level intro dialog with localized body and OK text. Unlike most
 * sibling steps, it sets no targets. Execute sets the step and analytics event name before
 * base.Execute.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeHighLevelIntroCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_HIGH_LEVEL_INTRO);
            d.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_OK);
            d.Step = UITutorialStep.WeaponTreeHighLevelIntro;
            return d;
        }

        public override void Execute()
        {
            step = UITutorialStep.WeaponTreeHighLevelIntro;
            KontagentEventName = "weapon_tree_loads";
            base.Execute();
        }
    }
}
