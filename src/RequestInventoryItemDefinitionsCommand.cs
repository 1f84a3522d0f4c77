/*
 * Builds the list of inventory tiles for an inventory view and sends it out with a tile type. The
 * first filter tag picks the source collection and its sort order, every tag then narrows the
 * list, and unviewed items are moved to the front. The query is lazy, so the profile is only read
 * when whoever handles the dispatch signal enumerates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public class RequestInventoryItemDefinitionsCommand : Command
{
    [Inject]
    public GameItemTagCodes[] FilterTags
    {
        get;
        set;
    }

    [Inject]
    public DispatchInventoryItemDefinitionsSignal InventoryItemsDispatchSignal
    {
        get;
        set;
    }

    public override void Execute()
    {
        // Only the first tag picks the source, so it must be Weapons, BodyParts or Pwns; any other
        // first tag reaches the exception below.
        var tag = FilterTags[0];
        IEnumerable<ItemTileData> itemQuery = null;
        switch (tag)
        {
            case GameItemTagCodes.Weapons:
                // Only owned weapons are listed, sorted by tier ascending, then by name.
                itemQuery = ProfileManager.Profile.Weapons.ByID.Values.Where((wd =>
                {
                    var trueValue = true;
                    return wd.Owned == trueValue;
                })).OrderBy((wd => wd.Definition.Tier)).ThenBy((wd => wd.Definition.Name)).Select(wd => new ItemTileData(wd.Definition, wd));
                break;
            case GameItemTagCodes.BodyParts:
                itemQuery = ProfileManager.Profile.Avatar.PartsByIndex.Values.Select(ap => new ItemTileData(ap.Definition, ap));
                // Highest tier first, then by name, then the highest level first among parts that
                // share both.
                itemQuery = itemQuery.OrderByDescending(a => a.BodyPart.Definition.Tier).ThenBy(b => b.BodyPart.Definition.Name).ThenByDescending(c => c.BodyPart.Level);
                break;
            case GameItemTagCodes.Pwns:
                // Shortest duration first.
                itemQuery = ProfileManager.Profile.PWNs.ByID.Values.OrderBy(pwn => pwn.Definition.Duration).Select(pwn => new ItemTileData(pwn.Definition, pwn));
                break;
        }

        if (itemQuery == null)
        {
            throw new ApplicationException("itemQuery is null, did you forget to include GameItemTageCodes  Weapons, BodyParts, or Pwns in your filter tags?");
        }

        for (var i = 0; i < FilterTags.Length; i++)
        {
            // Each pass declares a fresh local, so each Where lambda captures its own tag and not
            // the last one. The filters combine as AND: with tags [Weapons, X], an item is kept
            // only if its tags contain both.
            var ndx = i;
            var tag2 = FilterTags[ndx];
            itemQuery = itemQuery.Where(w =>
            {
                var trueValue = true;
                return w.ItemDef.Tags.Contains(tag2) == trueValue;
            });
        }
        // False sorts before true, so unviewed items come first. OrderBy is stable, so within each
        // group the earlier sort order is kept.
        itemQuery = itemQuery.OrderBy(p => SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.HasBeenViewed(p.ItemDef.Id));
        var selectedType = ItemTileData.GetBestTypeFromTags(FilterTags);
        InventoryItemsDispatchSignal.Dispatch(selectedType, itemQuery);
    }
}
