/*
 * Tutorial popup that shows the free craft text with an OK button over the targets registered for
 * this step; continuing releases the command.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingFreeCraftCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.BodyText = LocDataManager.GetString(LocStrings.UITUTORIAL_CRAFTING_FREE_CRAFT);
            data.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
            data.Step = UITutorialStep.CraftingFreeCraft;
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingFreeCraft);
            return data;
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingFreeCraft;
            KontagentEventName = "free_reminder";
            base.Execute();
        }
    }
}
