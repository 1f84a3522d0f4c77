/*
 * Rebuilds the context's item lists from the scene each run: all non-null scene items go into
 * items, and Health, Armor and Ammo items are also sorted into their own lists. The player spawn
 * positions are copied into staticPositions. The HasHealthItems, HasArmorItems, HasAmmoItems and
 * HasItemsInRange scorers read these lists.
 */
namespace ZALDATEC.BotPlayer {

    using System.Collections.Generic;
    using Apex.AI;
    using UnityEngine;
    using UnityEngine.AI;

    [FriendlyName("Scan for Items", "Scans the game world for powerups, weapons etc and stores them in the context")]
    public sealed class ScanForItems : ActionBase {

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            AiBot bot = c.bot;

            List<IItem> items = c.items;

            // Every list is cleared first so repeated runs do not stack duplicates; the lists then
            // reflect only the current scene state.
            items.Clear();
            c.items_health.Clear();
            c.items_armor.Clear();
            c.items_ammo.Clear();
            c.staticPositions.Clear();

            for (int i = 0; i < AiSceneManager.Instance.Items.Count; i++) {
                IItem item = AiSceneManager.Instance.Items[i];

                if(item == null) {
                    continue;
                }
                
                // Item types other than these three fall through without a case and end up only in
                // the general items list.
                switch(item.itemType) {

                    case ItemType.Health:
                        c.items_health.Add(item);
                    break;

                    case ItemType.Armor:
                        c.items_armor.Add(item);
                    break;

                    case ItemType.Ammo:
                        c.items_ammo.Add(item);
                    break;
                }

                items.Add(item);
            }

            // Spawn positions are collected on every run, and that includes the positions of
            // spawns that were already present in the previous run.
            for (int i = 0; i < AiSceneManager.Instance.PlayerSpawns.Count; i++) {
                SO_PlayerSpawn p = AiSceneManager.Instance.PlayerSpawns[i];
                c.staticPositions.Add(p.transform.position);
            }

        }
    }

}
