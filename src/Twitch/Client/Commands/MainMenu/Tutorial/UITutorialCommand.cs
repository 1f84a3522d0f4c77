/*
 * Base command for one tutorial popup step. A subclass sets step in Execute before calling base,
 * which subscribes to context removal, retains the command and dispatches the popup that BuildData
 * fills in. The command stays alive until a callback calls Release, which unsubscribes and reports
 * the step cleared to the model, or until context removal closes the popup and fails it.
 */
using System;
using Twitch;
using Twitch.Client.Service;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using UnityEngine;
using strange.extensions.command.impl;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCommand : Command
    {
        /// <summary>
        /// Set by each subclass before base.Execute; Release passes it to
        /// UITutorialModel.StepCleared.
        /// </summary>
        protected UITutorialStep step;
        protected String KontagentEventName = String.Empty;

        [Inject]
        public UITutorialModel UITutorialModel
        {
            get;
            set;
        }

        [Inject]
        public PopupSignal PopupSignal
        {
            get;
            set;
        }

        [Inject]
        public InventorySetScrollBarSignal InventorySetScrollBarSignal
        {
            get;
            set;
        }

        [Inject]
        public ContextRemovedSignal ContextRemovedSignal
        {
            get;
            set;
        }

        public override void Execute()
        {
            ContextRemovedSignal.AddListener(OnContextRemoved);
            // Retained before BuildData runs, so a subclass may Fail from inside BuildData.
            Retain();
            var data = BuildData();
            // A subclass clears ToDispatch to skip the popup; the command still stays retained.
            if (data.ToDispatch)
            {
                PopupSignal.Dispatch(data, true);
            }
        }

        public override void Release()
        {
            ContextRemovedSignal.RemoveListener(OnContextRemoved);
            UITutorialModel.StepCleared(step);
            base.Release();
        }

        private void OnContextRemoved()
        {
            Debug.Log("UITutorial Dialog exiting early due to Context being removed!");
            ContextRemovedSignal.RemoveListener(OnContextRemoved);
            // A dispatch with false and empty data closes the tutorial popup.
            PopupSignal.Dispatch(new UITutorialDialogData(), false);
            Fail();
        }

        /// <summary>
        /// The default popup has no close button, and its continue callback ends the step through
        /// Release.
        /// </summary>
        protected virtual UITutorialDialogData BuildData()
        {
            var data = new UITutorialDialogData
            {
                ShowCloseButton = false,
                ContinueTutorialCallback = Release
            };

            return data;
        }


        /// <summary>
        /// Finds a LoadoutTile by ID among the table's direct children and scrolls the list to it.
        /// If several match, the last one wins; with no match it returns null and does not scroll.
        /// </summary>
        protected LoadoutTile GetLoadoutTileById(Transform itemsTable, String id)
        {
            LoadoutTile tile = null;
            int itemCount = itemsTable.transform.childCount;
            for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
            {
                var uitem = itemsTable.GetChild(itemIndex);
                var item = uitem.gameObject.GetComponent<LoadoutTile>();
                if (item != null && item.ID == id)
                {
                    tile = item;
                }
            }

            if (tile != null)
            {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(itemsTable);
                // Scroll fraction from the tile's depth in the table: a tile at y = -300 in a
                // table 1200 high gives 0.25.
                var scrollToValue = -tile.transform.localPosition.y / bounds.size.y;
                InventorySetScrollBarSignal.Dispatch(scrollToValue);
            }
            return tile;

        }
    }
}
