/*
 * Shows the tutorial step that asks the player to inspect a weapon on the high-level tree.
 * BuildData takes the first target registered for the step and searches that target's container
 * for the node whose ID is "weap-ar-arbiter". It then replaces the dialog's targets with a single
 * new target on that node, with a left arrow and an inner localized text key. Execute sets the
 * step and analytics event name before base.Execute.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;
    using System.Collections.Generic;
    using UnityEngine;
    using System.Linq;

    public class UITutorialWeaponTreeInspectWeaponCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_INSPECT_WEAPON);
            d.Step = UITutorialStep.WeaponTreeHighLevelInspectWeapon;
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeHighLevelInspectWeapon);
            d.ContainerTargetType = typeof(WeaponTreeHighLevelNode);

            // First() throws InvalidOperationException if no target has been registered for this
            // step.
            var vo = d.Targets.First();

            // The container must hold a matching node; when none is found, tile is null and the
            // next line dereferences it.
            WeaponTreeHighLevelNode tile = GetFirstWeapon(vo.Container.transform);

            var craftVO = new UITutorialRegisterTargetVO(tile.gameObject, null, UITutorialStep.CraftingSelectSacrifice, null, true, UITutorialArrowDirection.LEFT, tile.Bounds, LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_INSPECT_WEAPON_INNER, true);

            // A new list replaces the registered targets, so the dialog points only at the found
            // tile.
            d.Targets = new List<UITutorialRegisterTargetVO>();
            d.Targets.Add(craftVO);

            return d;
        }

        private WeaponTreeHighLevelNode GetFirstWeapon(Transform tiles)
        {
            // If several children match, the last one is returned, because the loop does not stop
            // early.
            WeaponTreeHighLevelNode ret = null;
            var n = tiles.transform.childCount;

            for (int i = 0; i < n; i++)
            {
                var tr = tiles.GetChild(i);
                // Children without a WeaponTreeHighLevelNode component are skipped.
                var tile = tr.gameObject.GetComponent<WeaponTreeHighLevelNode>();

                if (tile != null)
                {
                    if (tile.ID == "weap-ar-arbiter")
                    {
                        ret = tile;
                    }
                }
            }

            return ret;
        }

        public override void Execute()
        {
            step = UITutorialStep.WeaponTreeHighLevelInspectWeapon;
            KontagentEventName = "arbiter_path_hint_loads";
            base.Execute();
        }
    }
}
