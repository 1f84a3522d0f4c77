/*
 * Shows short-lived award popups with their XP and coin rewards, plus a running totals panel when
 * several are on screen at once. Both public entry points resolve an icon and a message from the
 * global award definitions, then pass them to the private AddAwardNotification overload. That
 * overload scales rewards for AI sessions, takes an entry from a pooled collection and schedules
 * its timed deactivation. Each entry's done callback, AwardDone, returns it to the pool and lowers
 * currentNumDisplayed, the counter that decides when the totals panel is reset, shown and hidden.
 */
using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using IxroNix;
using Random = System.Random;

public partial class AwardNotificationDisplay : MonoBehaviour
{
    void Awake()
    {
        // The pool starts with four inactive copies of defaultEntry; with ActivateOnGet off, a
        // fetched entry stays hidden until it has been populated and is shown explicitly.
        entriesCollection = new GameObjectCollection<AwardNotificationDisplayEntry>(defaultEntry.gameObject, 4, GameObjectCollectionObjectState.INACTIVE, true);
        entriesCollection.SortMode = GameObjectCollectionSortMode.FIFO;
        entriesCollection.ActivateOnGet = false;
        totals.SetActiveInstant(false);
    }
    public void OnEnable()
    {
        // Enabling the display always starts from an empty screen, so popups left from an earlier
        // activation do not reappear.
        ClearAll();
    }
    public void ClearAll()
    {
        if (entriesCollection == null)
            return;

        totals.SetActiveInstant(false);
        // Each in-use entry is hidden instantly before the whole in-use set is handed back, so
        // none is left visible partway through an animation.
        for (int i= 0; i < entriesCollection.InUseCount; ++i)
        {
            entriesCollection.GetInUseObject(i).SetActiveInstant(false);
        }
        entriesCollection.ReturnAllInUse();
    }
    /// <summary>
    /// Builds a kill popup that reuses the reward amounts of the LIGHTNING_PUNCH definition and a
    /// localized message with the upper-cased player name. It calls the private overload directly,
    /// so the HIDDEN_AWARDS filter, which lists LIGHTNING_PUNCH, does not apply here.
    /// </summary>
    public void AddKillNotification(string playerName)
    {
        if (!gameObject.activeSelf)
            return;

        var gameplayAwardDef = GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.LIGHTNING_PUNCH];

        int rewardCoins = gameplayAwardDef.RewardCoins;
        int rewardXP = gameplayAwardDef.RewardGXP;
        
        string msg = LocDataManager.FormatString(LocStrings.CSLOC_KILL_AWARD_NOTIFICATION, playerName.ToUpper());
        AddAwardNotification(GetIcon(gameplayAwardDef.AwardCode), msg, rewardXP, rewardCoins);
    }
    

    /// <summary>
    /// Hidden codes are dropped silently and codes missing from the award data log an error and are
    /// dropped. Known codes use the definition's HUDString, or its Description when HUDString is
    /// null or empty, with the XP and coins from the award's loot package.
    /// </summary>
    public void AddAwardNotification(AwardData awardData)
    {
        if (!gameObject.activeInHierarchy)
            return;

        if (HIDDEN_AWARDS.Contains(awardData.AwardCode))
            return;
        
        if (GlobalGameData.Data.GameplayAwards.ContainsKey(awardData.AwardCode) == false)
        {
            Debug.LogError("Award received, but AwardCode not in award data: GameplayAwardCodes." + awardData.AwardCode);
            return;
        }

        GameplayAwardDefinition gameplayAwardDef = GlobalGameData.Data.GameplayAwards[awardData.AwardCode];

        AddAwardNotification(
            GetIcon(awardData.AwardCode), 
            string.IsNullOrEmpty(gameplayAwardDef.HUDString) ? gameplayAwardDef.Description : gameplayAwardDef.HUDString,
            awardData.LootPackage.GXP, 
            awardData.LootPackage.Coins
            );
    }

    void AddAwardNotification(Sprite icon, string msg, int xp, int coins)
    {
        if (!gameObject.activeInHierarchy)
            return;
        
        // An award worth neither XP nor coins produces no popup and leaves the totals untouched.
        if (xp == 0 && coins == 0)
            return;

        //Adjust rewards for AI Session to match what will be applied server side.
        if (GameSession.Instance.IsAISession)
        {
            // The casts truncate: 50 coins become 15, and 7 XP becomes 2 because 2.1 is rounded
            // toward zero.
            coins = (int)(coins * 0.3f);
            xp = (int)(xp * 0.3f);
        }

        // When no pooled entry is free, the in-use entry at index 0 is hidden at once before
        // another entry is requested.
        if (entriesCollection.AvailableCount == 0)
        {
            var entry = entriesCollection.GetInUseObject(0);
            entry.SetActiveInstant(false);
        }
        AwardNotificationDisplayEntry newEntry = entriesCollection.GetObject();
        newEntry.Populate(icon, msg, xp, coins);
        newEntry.SetActive(true);
        newEntry.DelayedDeactivation(stayTime);
        // AwardDone is registered as the entry's done callback and is the only place that lowers
        // currentNumDisplayed.
        newEntry.SetOnDone(AwardDone);

        // The first popup of a new burst clears the previous totals, so the totals only add up
        // awards that overlap on screen.
        if (currentNumDisplayed == 0)
            totals.ResetAmounts();

        ++currentNumDisplayed;
        // Totals appear only from the second concurrent popup and linger half a second longer than
        // it. Example: awards of 10 XP and then 20 XP within stayTime raise the counter to 2, show
        // the panel and leave it at 30 XP.
        if (currentNumDisplayed > 1)
        {
            totals.SetActive(true);
            totals.DelayedDeactivation(stayTime + 0.5f);
        }

        totals.AddAward(xp, coins);
    }

    void AwardDone(AwardNotificationDisplayEntry entry)
    {
        // The counter drops only when ReturnInUseObject reports success; once it reaches zero the
        // totals panel is hidden.
        if (entriesCollection.ReturnInUseObject(entry))
        {
            --currentNumDisplayed;
            if (currentNumDisplayed <= 0)
            {
                totals.SetActive(false);
            }
        }
    }

    
    /// <summary>
    /// Maps the code to an icon category and looks that up in the icons dictionary; a category with
    /// no assigned sprite yields null.
    /// </summary>
    Sprite GetIcon(GameplayAwardCodes awardCode)
    {
        AwardNotificationIconType iconType = GetIconType(awardCode);
        if (icons.ContainsKey(iconType))
            return icons[iconType];

        return null;
    }
    
    AwardNotificationIconType GetIconType(GameplayAwardCodes awardCode)
    {
        // Codes are grouped by category; any code not listed here gets the GENERIC icon.
        switch (awardCode)
        {
            case GameplayAwardCodes.LIGHTNING_PUNCH:
            case GameplayAwardCodes.SPRAYING_AND_PRAYING:
            case GameplayAwardCodes.IM_FEELING_IT:
            case GameplayAwardCodes.POINT_BLANK:            
            case GameplayAwardCodes.KILLING_MACHINE:
            case GameplayAwardCodes.CAREER_INFLUENTIAL:
            case GameplayAwardCodes.MORTAL_COMBAT:
            case GameplayAwardCodes.APOCALYPSE_NOW:
            case GameplayAwardCodes.MEAT_GRINDER:
            case GameplayAwardCodes.PSYCHO_KILLER:
            case GameplayAwardCodes.BERSERKER:                
            case GameplayAwardCodes.PUNCHING_ELDERS:
            case GameplayAwardCodes.ORBITAL_DELIVERY:
            case GameplayAwardCodes.ENEMY_COMMANDER:
            case GameplayAwardCodes.ALL_EYES_ON_ME:
            case GameplayAwardCodes.GUILTY_PLEASURE:            
            case GameplayAwardCodes.ACE:
                return AwardNotificationIconType.KILL;
                
            case GameplayAwardCodes.PWNED_A_N00B:
            case GameplayAwardCodes.PWNAGE_INC:
            case GameplayAwardCodes.GETTIN_NICE:
            case GameplayAwardCodes.RUNNING_NAKED:
            case GameplayAwardCodes.PWN_IMPACT:
            case GameplayAwardCodes.FINALLY_SOMEONE_DIE:
                return AwardNotificationIconType.PWN;

            case GameplayAwardCodes.FLAG_PICKUP:
            case GameplayAwardCodes.FLAG_PICKUP_T2:
            case GameplayAwardCodes.FLAG_PICKUP_T3:
            case GameplayAwardCodes.FLAG_CARRY_KILL:
            case GameplayAwardCodes.FLAG_CARRY_KILL_T2:
            case GameplayAwardCodes.FLAG_CARRY_KILL_T3:
            case GameplayAwardCodes.FLAG_DROPPED_KILL:
            case GameplayAwardCodes.FLAG_DROPPED_KILL_T2:
                return AwardNotificationIconType.FLAG;

            case GameplayAwardCodes.CAPTURE_POINT_KILL:
            case GameplayAwardCodes.CAPTURE_POINT_KILL_T2:
            case GameplayAwardCodes.CAPTURE_POINT_KILL_T3:
            case GameplayAwardCodes.CAPTURE_POINT_KILL_T4:
            case GameplayAwardCodes.CAPTURE_POINT_KILL_T5:
                return AwardNotificationIconType.CP;

            default:
                return AwardNotificationIconType.GENERIC;
        }
    }

    
    /// <summary>
    /// A closed, serializable subclass of the generic dictionary, so Unity can store the
    /// category-to-sprite mapping.
    /// </summary>
    [Serializable]
    public class IconTypeSpriteDicitonary : SerializableDictionary<AwardNotificationIconType, Sprite> { }

    /// <summary>
    /// Award codes that AddAwardNotification(AwardData) discards before any lookup or popup.
    /// </summary>
    static List<GameplayAwardCodes> HIDDEN_AWARDS = new List<GameplayAwardCodes>{
        GameplayAwardCodes.LIGHTNING_PUNCH,
        GameplayAwardCodes.IM_FEELING_IT,
        GameplayAwardCodes.POINT_BLANK,
        GameplayAwardCodes.KILL        
    };
}
