/*
 * Tutorial step that points at the part B tile in the crafting list. It finds the tile under the
 * first registered target's container and scrolls to it. The registered targets are replaced with
 * a single left-arrow target on that tile.
 */
using System.Linq;
using Twitch;
using Twitch.Client.Service;
using UnityEngine;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingSelectSacrificeCommand : UITutorialCommand
    {
        [Inject]
        public InventoryTileService InventoryTileService
        {
            get;
            set;
        }

        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingSelectSacrifice);
            data.Step = UITutorialStep.CraftingSelectSacrifice;
            // Marks LoadoutTile as the target type inside the container.
            data.ContainerTargetType = typeof(LoadoutTile);
            var firstTile = data.Targets.First();
            // Needs a registered target whose container holds a tile with the part B ID; the null
            // check in GetLoadoutTileById only skips the scroll.
            var tile = GetLoadoutTileById(firstTile.Container.transform, GlobalGameData.Data.GameSettings.CraftingTutorialPartBId);

            var selectSacrifice = new UITutorialRegisterTargetVO(tile.gameObject, null, UITutorialStep.CraftingSelectSacrifice, null, true, UITutorialArrowDirection.LEFT, tile.Background, LocStrings.UITUTORIAL_CRAFTING_SELECT_SACRIFICE, true);
            data.Targets = new System.Collections.Generic.List<UITutorialRegisterTargetVO>();
            data.Targets.Add(selectSacrifice);
            return data;
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingSelectSacrifice;
            KontagentEventName = "base_item_click";
            base.Execute();
        }
    }
}
