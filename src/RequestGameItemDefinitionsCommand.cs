/*
 * Builds the marketplace item tiles for a set of tag filters and dispatches them with an item
 * type. The first tag picks the catalogue (weapons, avatar parts, pwns or crates) and its sort
 * key. Each tag then narrows the items to those that carry it, and a final sort by viewed status
 * groups them. The LINQ query is lazy, so filtering and sorting run only when a listener
 * enumerates the result.
 */
using Twitch;
using System.Linq;
using System.Collections.Generic;
using strange.extensions.command.impl;


public class RequestGameItemDefinitionsCommand : Command
{
    #region Injection
    [Inject]
    public GameItemTagCodes[] FilterTags { get; set; }

    [Inject]
    public DispatchGameItemDefinitionsSignal GameItemsDispatchedSignal { get; set; }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        // FilterTags must be non-empty, and its first entry must be one of the four item-type
        // tags; otherwise data stays null and the Where in the filter loop throws
        // ArgumentNullException.
        GameItemTagCodes TagJoinType = FilterTags[0];
        IEnumerable<ItemTileData> data = null;
        switch (TagJoinType)
        {
            case GameItemTagCodes.ItemTypeWeapon:
                data = GlobalGameData.Data.WeaponsByID.Values
                                                      .Where(wd => wd.ShowInMarketplace == true) // ignore hidden items
                                                      .OrderBy(wd => wd.Tier)
                                                      .Select(wd => new ItemTileData(wd, null));
                break;
            case GameItemTagCodes.ItemTypeAvatar:
                data = GlobalGameData.Data.AvatarPartsByID.Values
                                                          .Where(ap => ap.ShowInMarketplace == true) // ignore hidden items
                                                          .OrderBy(ap => ap.Tier)
                                                          .Select(ap => new ItemTileData(ap, null));
                break;
            case GameItemTagCodes.ItemTypePWN:
                // Pwns sort by Duration and crates by SortIndex, while weapons and avatar parts
                // sort by Tier.
                data = GlobalGameData.Data.PwnsByID.Values
                                                   .Where(pwn => pwn.ShowInMarketplace == true) // ignore hidden items
                                                   .OrderBy(pwn => pwn.Duration)
                                                   .Select(pwn => new ItemTileData(pwn, null));
                break;

            case GameItemTagCodes.ItemTypeCrate:
                data = GlobalGameData.Data.CratesByID.Values
                                                         .Where(crate => crate.ShowInMarketplace == true) // ignore hidden items
                                                         .OrderBy(crate => crate.SortIndex)
                                                         .Select(crate => new ItemTileData(crate, null));
                break;
        }

        for (int i = 0; i < FilterTags.Length; i++)
        {
            var tag = FilterTags[i];
            // tag is declared inside the loop, so each Where captures its own tag. The first tag
            // is tested too, which keeps only items tagged with their own type.
            data = data.Where(w => w.ItemDef.Tags.Contains(tag) == true);
        }

        // With a bool key, false sorts before true, so unviewed items come first. OrderBy is
        // stable, so each group keeps its earlier order: for example viewed A, unviewed B, viewed
        // C becomes B, A, C.
        data = data.OrderBy(p => SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.HasBeenViewed(p.ItemDef.Id));
        // The dispatched type comes from the whole tag set, not only from FilterTags[0].
        ItemTileData.ItemType type = ItemTileData.GetBestTypeFromTags(FilterTags);
        GameItemsDispatchedSignal.Dispatch(type, data);
    }
    #endregion Command Execution
}
