/*
 * Shows a short-lived feed of kills and pickups, each entry naming the killer, the victim and an
 * icon. The public methods resolve player names, team-relative colors and textures from the game
 * session and resource data. They pass these to the private AddKillFeed, which recycles pooled
 * entries and hides each one after stayTime. Weapon icons are cached by weapon id, misses
 * included, so each id's prefab is looked up once.
 */
using IxroNix;
using Twitch;
using UnityEngine;

public partial class KillFeedDisplay : MonoBehaviour
{    
    private void Awake()
    {
        // Six pooled entries in LIFO order; with ActivateOnGet off, an entry is shown only after
        // Populate.
        entriesCollection = new GameObjectCollection<KillFeedDisplayEntry>(defaultEntry.gameObject, 6, GameObjectCollectionObjectState.ACTIVE);
        entriesCollection.SortMode = GameObjectCollectionSortMode.LIFO;
        entriesCollection.ActivateOnGet = false;

        localTransform = GetComponent<RectTransform>();
        // Both anchors are captured once here, so SetAltAnchor can later switch between the two
        // positions.
        defaultAnchor = localTransform.anchorMax;
        altAnchor = altTransformPos.anchorMax;
    }
    
    void Start()
    {
        
    }

    public void SetAltAnchor(bool state)
    {
        // Min and max get the same point, which pins the feed to the chosen anchor instead of
        // stretching it.
        localTransform.anchorMin = state ? altAnchor : defaultAnchor;
        localTransform.anchorMax = state ? altAnchor : defaultAnchor;
    }

    public void AddKillFeed(int killerPlayerId, int deadPlayerId, string weaponId)
    {
        // A killer id of 0 drops the weapon id, so such kills show UnknownWeaponIcon.
        AddKillFeed(
            GameSession.Instance.GetPlayerName(killerPlayerId),
            GetColor(killerPlayerId),
            GameSession.Instance.GetPlayerName(deadPlayerId),
            GetColor(deadPlayerId),
            GetWeaponIcon(killerPlayerId != 0 ? weaponId : null, UnknownWeaponIcon)
        );
    }

    public void AddPickupFeed(int playerId, short buffId)
    {
        BuffResourceData buff = GlobalResources.GetGlobalResources().GetBuffData(buffId);

        // Pickups are shown only for buffs that have pickup data; the victim slot is left empty
        // with a clear color.
        if (buff != null && buff.Pickup != null)
            AddKillFeed(GameSession.Instance.GetPlayerName(playerId), GetColor(playerId), null, Color.clear, GetPickupIcon(buffId, UnknownPickupIcon));
    }

    private void AddKillFeed(string perpName, Color perpColor, string victimName, Color victimColor, Texture weaponTex)
    {
        if (weaponTex == null)
            weaponTex = this.UnknownWeaponIcon;

        // When every entry is in use, the one at in-use index 0 is returned to make room for the
        // new entry.
        if (entriesCollection.AvailableCount == 0)
        {
            entriesCollection.ReturnInUseObject(0);
        }

        KillFeedDisplayEntry newEntry = entriesCollection.GetObject();
        newEntry.Populate(perpName, perpColor, victimName, victimColor, weaponTex);
        newEntry.SetActive(true);
        newEntry.DelayedDeactivation(stayTime);
    }

    /// <summary>
    /// Only team games get friendly or enemy colors: the local player is friendly and a known
    /// remote player follows its IsHostile flag. Free-for-all games and unknown ids use the entry's
    /// default color.
    /// </summary>
    Color GetColor(int playerId)
    {
        if (GameSession.Instance.GameType.IsTeamGame())
        {
            if (GameSession.Instance.LocalPlayer != null && playerId == GameSession.Instance.LocalPlayer.ServerId)
            {
                return COLOR_FRIENDLY;
            }

            if (GameSession.Instance.RemotePlayers.TryGetValue(playerId, out var player))
            {
                return player.IsHostile ? COLOR_ENEMY : COLOR_FRIENDLY;
            }
        }

        return KillFeedDisplayEntry.DEFAULT_COLOR;
    }

    Texture GetWeaponIcon(string weaponId, Texture defaultTexture)
    {
        if (!string.IsNullOrEmpty(weaponId))
        {
            // return cached version
            if (WeaponIconsById.ContainsKey(weaponId))
                return WeaponIconsById[weaponId];
            
            GameObject wepBasePrefab = WeaponLazyLoader.GetWeaponBasePrefab(weaponId);
            if (wepBasePrefab != null)
            {
                WeaponFx weaponFx = wepBasePrefab.GetComponent<WeaponFx>();
                if (weaponFx != null && weaponFx.KillIcon != null)
                {
                    WeaponIconsById[weaponId] = weaponFx.KillIcon;
                    return weaponFx.KillIcon;
                }                                                
            }
            // A miss is cached as the default texture, so the prefab lookup is not repeated for
            // this id.
            WeaponIconsById[weaponId] = defaultTexture;
        }

        return defaultTexture;
    }

    /// <summary>
    /// Falls back to UnknownPickupIcon when the buff is unknown or has no notification icon.
    /// </summary>
    Texture GetPickupIcon(short buffId, Texture defaultTexture)
    {
        Texture tex = null;
        BuffResourceData buff = GlobalResources.GetGlobalResources().GetBuffData(buffId);
        if (buff != null)
            tex = buff.NotificationIcon;

        if (tex == null)
            return UnknownPickupIcon;
        
        return tex;
    }
}
