/*
 * Opening crafting tutorial popup, shown only when the avatar owns both configured tutorial parts.
 * Otherwise no popup is dispatched and the command fails.
 */
using System.Linq;
using Twitch;
using UnityEngine;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingIntroCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();

            if (HasDefaultCraftingPieces())
            {
                data.BodyText = LocDataManager.GetString(LocStrings.UITUTORIAL_CRAFTING_INTRO);
                data.Targets = UITutorialModel.Get(UITutorialStep.CraftingIntro);
                data.Step = UITutorialStep.CraftingIntro;
                data.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
            }
            else
            {
                // Fail is called inside BuildData, after base.Execute has already subscribed and
                // retained.
                data.ToDispatch = false;
                Fail();
                Debug.LogWarning("Account does not have the default crafting pieces in its inventory. Aborting Tutorial");
            }

            return data;
        }

        /// <summary>
        /// True only if at least one part matches the part A ID and at least one matches the part B
        /// ID; missing either one returns false.
        /// </summary>
        private bool HasDefaultCraftingPieces()
        {
            if (ProfileManager.Profile.Avatar.PartsByIndex.Values.Count(p => p.Id == GlobalGameData.Data.GameSettings.CraftingTutorialPartAId) == 0)
            {
                return false;
            }
            if (ProfileManager.Profile.Avatar.PartsByIndex.Values.Count(p => p.Id == GlobalGameData.Data.GameSettings.CraftingTutorialPartBId) == 0)
            {
                return false;
            }

            return true;
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingIntro;
            KontagentEventName = "crafting_screen_loaded";
            base.Execute();
        }
    }
}
