/*
 * Final crafting tutorial popup, showing the conclusion text over the targets registered for this
 * step.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingConclusionCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.BodyText = LocDataManager.GetString(LocStrings.UITUTORIAL_CRAFTING_CONCLUSION);
            data.Step = UITutorialStep.CraftingConclusion;
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingConclusion);
            // Ends the step through Release, the same as the default callback.
            data.ContinueTutorialCallback = OnClickPlay;
            return data;
        }

        private void OnClickPlay()
        {
            Release();
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingConclusion;
            KontagentEventName = "next_match_hint";
            base.Execute();
        }
    }
}
