/*
 * Tracks which items the player has already seen so the UI can flag new ones. A singleton that
 * survives scene loads holds four NewItemNotificationCategory instances: avatar parts keyed by int
 * index, and PWNs, weapons and shop items keyed by string id. Each category serializes itself
 * whenever its local-viewed set changes, and again when the manager is destroyed. On the first
 * run, owned items and unowned marketplace items are marked viewed, so only items that show up
 * later count as new. The query methods compare owned or marketplace items against these viewed
 * sets, either by category or by tag.
 */
using System;
using System.Linq;
using Twitch;
using UnityEngine.Events;
using IxroNix;

public class NewItemNotificationManager : SingletonBehaviour<NewItemNotificationManager>
{
    /// <summary>
    /// Keyed by the int key of Avatar.PartsByIndex, not by part definition id; ExistUnviewedOfTag
    /// looks parts up by Index to match.
    /// </summary>
    private NewItemNotificationCategory<int> avatarParts;
    public NewItemNotificationCategory<int> AvatarParts
    {
        get { return avatarParts; }
    }
    private NewItemNotificationCategory<string> pwns;
    public NewItemNotificationCategory<string> Pwns
    {
        get { return pwns; }
    }
    private NewItemNotificationCategory<string> weapons;
    public NewItemNotificationCategory<string> Weapons
    {
        get { return weapons; }
    }
    private NewItemNotificationCategory<string> shopAll;
    public NewItemNotificationCategory<string> ShopAll
    {
        get { return shopAll; }
    }
    private const string PREFS_KEY_LOCAL = "viewedLocalItems";
    private const string PREFS_KEY_SHOP = "viewedShopItems";
    private const string PREFS_KEY_FIRSTTIME = "viewedFirstTime";
    /// <summary>
    /// Each category gets its storage key and a delegate that counts owned items of its kind; the
    /// shop delegate always returns 0. Each category serializes on every local-viewed update, so
    /// marks are saved as they happen, not only in OnDestroy.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        avatarParts = new NewItemNotificationCategory<int>();
        avatarParts.Init("viewedLocalItemsAvatarParts", () => { return ProfileManager.Profile.Avatar.PartsByIndex.Count; });
        avatarParts.OnUpdatedLocalViewed.AddListener((int x) => {avatarParts.Serialize();});
        pwns = new NewItemNotificationCategory<string>();
        pwns.Init("viewedLocalItemsPwns", () => { return ProfileManager.Profile.PWNs.ByID.Count; });
        pwns.OnUpdatedLocalViewed.AddListener((string x) => {pwns.Serialize();});
        weapons = new NewItemNotificationCategory<string>();
        weapons.Init("viewedLocalItemsWeapons", () => { return ProfileManager.Profile.Weapons.ByID.Count; });
        weapons.OnUpdatedLocalViewed.AddListener((string x) => {weapons.Serialize();});
        shopAll = new NewItemNotificationCategory<string>();
        shopAll.Init(PREFS_KEY_SHOP, () => { return 0; });
        shopAll.OnUpdatedLocalViewed.AddListener((string x) => {shopAll.Serialize();});
        // The flag defaults to false, so on a fresh install everything present now is marked
        // viewed. Setting the flag afterwards stops this seeding from running on later launches,
        // where it would hide genuinely new items.
        var firstTime = PlayerPrefsTG.GetBool(PREFS_KEY_FIRSTTIME, false);
        if(firstTime == false)
        {
            AddFirstTimeLocalViewed();
            AddFirstTimeShopViewed();
            PlayerPrefsTG.SetBool(PREFS_KEY_FIRSTTIME, true);
        }
  }
    /// <summary>
    /// Marks as viewed the marketplace avatar parts tagged Purchasable and the marketplace PWNs
    /// tagged PwnPurchasable that the profile does not own. It uses the same filters as
    /// ExistUnviewedOfTagShop, so both shop checks start out false.
    /// </summary>
    void AddFirstTimeShopViewed()
    {
        // An avatar part counts as owned when any owned part has the same definition id, so each
        // candidate scans the whole owned list.
        var parts = GlobalGameData.Data.AvatarPartsByID.Values.Where(x => x.ShowInMarketplace).Where(x => x.Tags.Contains(GameItemTagCodes.Purchasable)).Where(x => !ProfileManager.Profile.Avatar.PartsByIndex.Any(y => x.Id == y.Value.Id));
        foreach (var part in parts)
        {
            shopAll.AddHasBeenViewed(part.Id);
        }
        var pwns = GlobalGameData.Data.PwnsByID.Values.Where(x => x.ShowInMarketplace).Where(x => x.Tags.Contains(GameItemTagCodes.PwnPurchasable)).Where(x => !ProfileManager.Profile.PWNs.ByID.ContainsKey(x.Id));
        foreach (var pwn in pwns)
        {
            shopAll.AddHasBeenViewed(pwn.Id);
        }
    }
    /// <summary>
    /// Seeds the local categories from the current inventory with the same keys the tag queries
    /// look up later: PartsByIndex keys for avatar parts and ByID keys for PWNs and weapons.
    /// </summary>
    void AddFirstTimeLocalViewed()
    {
        foreach (var part in ProfileManager.Profile.Avatar.PartsByIndex)
        {
            avatarParts.AddHasBeenViewed(part.Key);
        }
        foreach (var pwn in ProfileManager.Profile.PWNs.ByID)
        {
            pwns.AddHasBeenViewed(pwn.Key);
        }
        foreach (var weapon in ProfileManager.Profile.Weapons.ByID)
        {
            weapons.AddHasBeenViewed(weapon.Key);
        }
    }

    /// <summary>
    /// The null check covers destruction before Init has run; otherwise all four categories are
    /// written out.
    /// </summary>
    void OnDestroy()
    {
        if (avatarParts == null || pwns == null || weapons == null || shopAll == null)
        {
            return;
        }

        avatarParts.Serialize();
        pwns.Serialize();
        weapons.Serialize();
        shopAll.Serialize();
    }

    /// <summary>
    /// Maps a loadout tab to its category; any other navigable type reports nothing new.
    /// </summary>
    public bool ExistUnviewedInCategory(LoadoutNavigableType type)
    {
        switch(type)
        {
            case LoadoutNavigableType.Character:
                return avatarParts.ExistsUnviewed();
            case LoadoutNavigableType.Pwns:
                return pwns.ExistsUnviewed();
            case LoadoutNavigableType.Weapons:
                return weapons.ExistsUnviewed();
            default:
                return false;
        }
    }

    /// <summary>
    /// Subscribes the callback to the category's OnAllLocalViewed event; types other than the three
    /// listed are ignored. The manager survives scene loads, so callers must pair this with
    /// RemoveListenerForCategory, or callbacks on destroyed objects stay registered.
    /// </summary>
    public void AddListenerForCategory(LoadoutNavigableType type, UnityAction callback)
    {
        switch(type)
        {
            case LoadoutNavigableType.Character:
                avatarParts.OnAllLocalViewed.AddListener(callback);
                break;
            case LoadoutNavigableType.Pwns:
                pwns.OnAllLocalViewed.AddListener(callback);
                break;
            case LoadoutNavigableType.Weapons:
                weapons.OnAllLocalViewed.AddListener(callback);
                break;
        }
    }
    public void RemoveListenerForCategory(LoadoutNavigableType type, UnityAction callback)
    {
        switch(type)
        {
            case LoadoutNavigableType.Character:
                avatarParts.OnAllLocalViewed.RemoveListener(callback);
                break;
            case LoadoutNavigableType.Pwns:
                pwns.OnAllLocalViewed.RemoveListener(callback);
                break;
            case LoadoutNavigableType.Weapons:
                weapons.OnAllLocalViewed.RemoveListener(callback);
                break;
        }
    }

    /// <summary>
    /// True if any of the three local categories still has an unviewed owned item.
    /// </summary>
    public bool ExistsUnviewedInLoadout()
    {
        return avatarParts.ExistsUnviewed() || pwns.ExistsUnviewed() || weapons.ExistsUnviewed();
    }
    /// <summary>
    /// Purchasable selects the avatar-part branch of ExistUnviewedOfTagShop and PwnPurchasable the
    /// PWN branch, so this covers unowned marketplace parts and PWNs only; weapons are not checked.
    /// </summary>
    public bool ExistsUnviewedInShop()
    {
        return ExistUnviewedOfTagShop(GameItemTagCodes.Purchasable) || ExistUnviewedOfTagShop(GameItemTagCodes.PwnPurchasable);
    }

    /// <summary>
    /// Picks the owned collection by tag group and reports whether any owned item with that exact
    /// tag is missing from its category's viewed set. Tags outside the three groups fall through to
    /// false. For example, LoadoutHead checks only owned avatar parts whose definition carries
    /// LoadoutHead.
    /// </summary>
    public bool ExistUnviewedOfTag(GameItemTagCodes itemTag)
    {
        switch(itemTag)
        {
            case GameItemTagCodes.LoadoutArms:
            case GameItemTagCodes.LoadoutBody:
            case GameItemTagCodes.LoadoutHead:
            case GameItemTagCodes.LoadoutLegs:
            case GameItemTagCodes.LoadoutSkin:
            case GameItemTagCodes.Purchasable:
                {
                    var avatarIds = ProfileManager.Profile.Avatar.PartsByIndex.Values.
                        Where(x => x.Definition.Tags.Contains(itemTag));
                    // Avatar parts use Index because the avatarParts category was seeded with int
                    // PartsByIndex keys; the PWN and weapon branches use string ids.
                    return avatarIds.Any(w => !avatarParts.HasBeenViewed(w.Index));
                }
            case GameItemTagCodes.PlayerArmor:
            case GameItemTagCodes.PlayerHat:
            case GameItemTagCodes.PlayerBack:
            case GameItemTagCodes.PwnPurchasable:
                {
                    var pwnsOfTag = ProfileManager.Profile.PWNs.ByID.Values.
                        Where(x => x.Definition.Tags.Contains(itemTag));
                    return pwnsOfTag.Any(w => !pwns.HasBeenViewed(w.Id));
                }
            case GameItemTagCodes.LoadoutLeftHand:
            case GameItemTagCodes.LoadoutRightHand:
            case GameItemTagCodes.LoadoutPrimary:
            case GameItemTagCodes.LoadoutSecondary:
            case GameItemTagCodes.LoadoutThrown:
            case GameItemTagCodes.WeaponSword:
            case GameItemTagCodes.WeaponAxe:
            case GameItemTagCodes.WeaponMace:
            case GameItemTagCodes.WeaponSpear:
            case GameItemTagCodes.WeaponBow:
            case GameItemTagCodes.WeaponStaff:
            case GameItemTagCodes.WeaponOneHanded:
            case GameItemTagCodes.WeaponTwoHanded:
            case GameItemTagCodes.WeaponRanged:
            case GameItemTagCodes.WeaponShield:
            case GameItemTagCodes.WeaponPurchasable:
                {
                    var weaponsOfTag = ProfileManager.Profile.Weapons.ByID.Values.
                        Where(x => x.Definition.Tags.Contains(itemTag));
                    return weaponsOfTag.Any(w => !weapons.HasBeenViewed(w.Id));
                }
        }

        return false;
    }

    /// <summary>
    /// Shop variant: it considers marketplace definitions with the tag that the profile does not
    /// own and checks them by id against the single shopAll set. Only the avatar-part and PWN tag
    /// groups are handled; any other tag, weapon tags included, returns false.
    /// </summary>
    public bool ExistUnviewedOfTagShop(GameItemTagCodes itemTag)
    {
        switch(itemTag)
        {
            case GameItemTagCodes.LoadoutArms:
            case GameItemTagCodes.LoadoutBody:
            case GameItemTagCodes.LoadoutHead:
            case GameItemTagCodes.LoadoutLegs:
            case GameItemTagCodes.LoadoutSkin:
            case GameItemTagCodes.Purchasable:
                {
                    var avatarIds =
                        GlobalGameData.Data.AvatarPartsByID.Values
                        .Where(x => x.ShowInMarketplace)
                        .Where(x => x.Tags.Contains(itemTag))
                        .Where(x => !ProfileManager.Profile.Avatar.PartsByIndex.Any(y => x.Id == y.Value.Id));

                    return avatarIds.Any(w => !shopAll.HasBeenViewed(w.Id));
                }
            case GameItemTagCodes.PlayerArmor:
            case GameItemTagCodes.PlayerHat:
            case GameItemTagCodes.PlayerBack:
            case GameItemTagCodes.PwnPurchasable:
                {
                    var pwnsOfTag =
                        GlobalGameData.Data.PwnsByID.Values
                        .Where(x => x.ShowInMarketplace)
                        .Where(x => x.Tags.Contains(itemTag))
                        .Where(x => !ProfileManager.Profile.PWNs.ByID.ContainsKey(x.Id));
                    return pwnsOfTag.Any(w => !shopAll.HasBeenViewed(w.Id));
                }
        }

        return false;
    }
}
