/*
 * Pools inventory tile GameObjects so loadout grids can be rebuilt without instantiating prefabs
 * again. ReclaimTiles pulls tiles out of a grid, parks them inactive under a shared offscreen
 * object, and pushes them onto per-item stacks or the empty-tile stack. GetTile and GetEmptyTile
 * pop from those stacks before creating new prefabs. tileCount tracks the item tiles held in the
 * cache; when it exceeds MAX_TILES_TO_CACHE, Invalidate destroys whole stacks until the count
 * drops below the limit.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using Twitch;
using Twitch.DataContracts.Profile;
using System.Collections;
using UnityEngine;

namespace Twitch.Client.Service
{
    public partial class InventoryTileService
    {
        protected partial class TileStack
        {
            /// <summary>
            /// Set when the stack is created and on each cache hit in GetTile; Invalidate orders
            /// stacks by it.
            /// </summary>
            public DateTime LastCacheHit;
            public TileStack()
            {
                Tiles = new Stack<LoadoutTile>();
                LastCacheHit = DateTime.Now;
            }
        }

        private Transform offscreenTransform;
        /// <summary>
        /// Created on first access at x = 1000 so parked tiles sit away from the UI; the setter
        /// lets a caller supply its own parent instead.
        /// </summary>
        public Transform OffscreenTransform
        {
            get
            {
                if(offscreenTransform == null)
                {
                    var obj = new GameObject("InventoryTileServiceCache");
                    obj.transform.localPosition = new Vector3(1000f, 0, 0);
                    offscreenTransform = obj.transform;
                }
                return offscreenTransform;
            }

            set
            {
                offscreenTransform = value;
            }
        }

        /// <summary>
        /// Keyed by item definition id; each stack holds interchangeable tiles for that one item.
        /// </summary>
        private Dictionary<string, TileStack> inventoryTiles;

        /// <summary>
        /// Counts only item tiles waiting in inventoryTiles stacks; pooled empty tiles are not
        /// included.
        /// </summary>
        private int tileCount;
        private int MAX_TILES_TO_CACHE;

        public InventoryTileService()
        {
            inventoryTiles = new Dictionary<string, TileStack>();
            emptyTiles = new Stack<LoadoutTileEmpty>();
            MAX_TILES_TO_CACHE = 100;
        }

        /// <summary>
        /// Replaces both pools with empty collections and zeroes the count.
        /// </summary>
        public void OnRemove()
        {
            inventoryTiles = new Dictionary<string, TileStack>();
            emptyTiles = new Stack<LoadoutTileEmpty>();
            tileCount = 0;
        }

        /// <summary>
        /// Reuses a pooled tile for the same item id when its stack is non-empty, refreshing the
        /// stack's hit time and decrementing tileCount. Otherwise it instantiates the item's prefab
        /// under parent. Either way the tile's ID is set so ReclaimTiles can return it to the
        /// matching stack.
        /// </summary>
        public LoadoutTile GetTile(ItemTileData tileData, Transform parent)
        {
            LoadoutTile tile = null;
            if(inventoryTiles.ContainsKey(tileData.ItemDef.Id) && inventoryTiles[tileData.ItemDef.Id].Tiles.Count > 0)
            {
                var stack = inventoryTiles[tileData.ItemDef.Id];
                stack.LastCacheHit = DateTime.Now;
                tile = stack.Tiles.Pop();
                tile.gameObject.AttachToParent(parent.gameObject);
                tileCount--;
            }
            else
            {
                var prefabPath = LoadoutTile.GetPrefabPath(tileData.ItemDef);
                tile = GameObjectUtilities.CreatePrefab<LoadoutTile>(prefabPath, parent);
            }

            tile.ID = tileData.ItemDef.Id;

            if(tileCount > MAX_TILES_TO_CACHE)
            {
                Invalidate();
            }

            return tile;
        }

        /// <summary>
        /// Walks the stacks from the most recently hit and marks each non-empty one for removal
        /// until the remaining count would drop below the limit. For example, with tileCount 105,
        /// stack A (3 tiles) brings it to 102 and stack B (4 tiles) to 98, so the loop stops there.
        /// Both stacks are then destroyed and tileCount ends at 98.
        /// </summary>
        public void Invalidate()
        {
            var orderedTileStacks = inventoryTiles.Values.OrderByDescending(ts => ts.LastCacheHit);
            var idsToRemove = new List<string>();
            var tempTileCount = tileCount;
            foreach(var stack in orderedTileStacks)
            {
                if(stack.Tiles.Count > 0)
                {
                    tempTileCount -= stack.Tiles.Count;
                    // The top tile's ID equals the dictionary key because ReclaimTiles pushes each
                    // tile onto inventoryTiles[t.ID]. Emptied stacks stay in the dictionary.
                    idsToRemove.Add(stack.Tiles.First().ID);
                    if(tempTileCount < MAX_TILES_TO_CACHE)
                    {
                        break;
                    }
                }
            }
            foreach(var id in idsToRemove)
            {
                var stack = inventoryTiles[id];
                while(stack.Tiles.Count > 0)
                {
                    var t = stack.Tiles.Pop();
                    GameObject.Destroy(t.gameObject);
                    tileCount--;
                }
            }
            // Called after the tile objects are destroyed.
            WebTextureManager.FlushUnusedTextures();
        }

        /// <summary>
        /// Empty placeholder tiles share one pool whatever their type; Setup reconfigures each one
        /// for tileType and first, and the first tile gets a different name from the rest.
        /// </summary>
        public LoadoutTileEmpty GetEmptyTile(ItemTileData.ItemType tileType, Transform parent, bool first = false)
        {
            LoadoutTileEmpty tile = null;
            if(emptyTiles.Count == 0)
            {
                tile = GameObjectUtilities.CreatePrefab<LoadoutTileEmpty>(LoadoutTileEmpty.PrefabPath);
            }
            else
            {
                tile = emptyTiles.Pop();
            }
            tile.name = first ? "zzzy" : "zzzz";
            tile.gameObject.AttachToParent(parent.gameObject);
            NGUITools.SetActive(tile.gameObject, true);
            tile.Setup(tileType, first);

            return tile;
        }

        /// <summary>
        /// GetComponentsInChildren skips inactive objects by default, so only active tiles under
        /// parent are reclaimed.
        /// </summary>
        public void ReclaimTiles(Transform parent)
        {
            var emptyTilesArr = parent.GetComponentsInChildren<LoadoutTileEmpty>();
            foreach(var emptyTile in emptyTilesArr)
            {
                emptyTile.gameObject.AttachToParent(OffscreenTransform);
                NGUITools.SetActive(emptyTile.gameObject, false);
                emptyTiles.Push(emptyTile);
            }

            var tiles = parent.GetComponentsInChildren<LoadoutTile>();
            foreach (LoadoutTile t in tiles)
            {
                if(!inventoryTiles.ContainsKey(t.ID))
                {
                    inventoryTiles[t.ID] = new TileStack();
                }
                var listener = t.GetComponent<UIEventListener>();
                if (listener != null)
                {
                    // DestroyImmediate removes the listener at once, so a tile handed out again in
                    // the same frame carries no click handlers from its previous grid.
                    GameObject.DestroyImmediate(listener);
                }
                t.gameObject.AttachToParent(OffscreenTransform);
                t.Enable();
                NGUITools.SetActive(t.gameObject, false);
                inventoryTiles[t.ID].Tiles.Push(t);
                tileCount++;
            }
            // Trimming happens here because reclaiming is the only place tileCount grows.
            if (tileCount > MAX_TILES_TO_CACHE)
            {
                Invalidate();
            }
        }
    }
}
