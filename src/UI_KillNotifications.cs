/*
 * Shows a short, fading list of kill and pickup messages from a fixed pool of row objects cloned
 * from a template. Add calls take the oldest pooled row, fill it with names, colors and an icon,
 * and enqueue it at the back with an expiry time. Update fades each row out during its last second
 * and stacks the rows that are still visible. Init must run before the first add, because cloning
 * a row reads the template's position.
 */
using System.Collections.Generic;
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/UI/GameSession/Kill Notifications")]
public partial class UI_KillNotifications : Navigable
{
    /// <summary>
    /// Sets defaults: rows stay for 5 seconds, the pool holds 6 rows, and rows are 35 units apart.
    /// </summary>
    public UI_KillNotifications()
    {
        SecondsToShowNotifications = 5;
        MaxNotifications = 6;
        NotificationHeight = 35;
        InGameY = 30f;
        NotInGameY = 290f;
        queue = new Queue<KillNotification>();
        WeaponIconsById = new Dictionary<string, Texture>();
    }

    public void Init()
    {
        template = new KillNotification(TemplateGO.transform);
        template.SetAlpha(0);
    }

    /// <summary>
    /// The queue runs from oldest to newest. The first pass sets alpha to min(1, seconds left), so
    /// a row fades during its final second and is disabled once alpha reaches 0. It also counts the
    /// rows still showing.
    /// </summary>
    private void Update()
    {
        int numberToShow = 0;
        foreach (KillNotification killNotification in queue)
        {
            float currentTime = killNotification.HideAt - Time.time;
            float alpha = Mathf.Min(1, currentTime);
            killNotification.SetAlpha(alpha);
            if (currentTime > 0)
            {
                numberToShow += 1;
            }
        }

        float topY = GetKillNotificationTopSpace();

        // Stacks visible rows oldest-lowest: with 3 showing, a height of 35 and a top space of 0,
        // they go to y = -70, -35 and 0. Expired rows take the current slot without using it up.
        int range = numberToShow - 1;
        foreach (KillNotification killNotification in queue)
        {
            float currentTime = killNotification.HideAt - Time.time;
            float nextY = range * -NotificationHeight - topY;
            MathUtilities.SetLocalPosition(killNotification.gameObject.transform, float.NaN, nextY, float.NaN);
            if (currentTime > 0)
            {
                range -= 1;
            }
        }
    }

    public void AddKillNotification(int killerPlayerId, int deadPlayerId, string weaponId)
    {
        KillNotification notification = GetNextKillNotification();
        string killerPlayerName = GameSession.Instance.GetPlayerName(killerPlayerId);
        string deadPlayerName = GameSession.Instance.GetPlayerName(deadPlayerId);
        Color killerDesiredColor = GetColor(killerPlayerId);
        Color deadDesiredColor = GetColor(deadPlayerId);
        // A killer id of 0 passes a null weapon id, which always yields UnknownWeaponIcon.
        Texture weaponDesiredIcon = GetWeaponIcon(killerPlayerId == 0 ? null : weaponId, UnknownWeaponIcon);
        notification.SetValues(killerPlayerName, killerDesiredColor, deadPlayerName, deadDesiredColor, weaponDesiredIcon, WeaponIconColor, SecondsToShowNotifications);
        notification.SetAlpha(1);
        queue.Enqueue(notification);
    }

    /// <summary>
    /// On first use, tops the pool up to MaxNotifications hidden clones, then hands out the front
    /// row. Add methods put rows back at the end, so the pool size stays fixed. When every row is
    /// still visible, the oldest one is taken and overwritten.
    /// </summary>
    private KillNotification GetNextKillNotification()
    {
        for (int index = queue.Count; index < MaxNotifications; index++)
        {
            GameObject newSelectedWeapon = (GameObject)Object.Instantiate(TemplateGO);
            newSelectedWeapon.transform.parent = TemplateGO.transform.parent;
            newSelectedWeapon.transform.localPosition = template.gameObject.transform.localPosition;
            newSelectedWeapon.transform.localScale = Vector3.one;
            KillNotification addedNotification = new KillNotification(newSelectedWeapon.transform);
            addedNotification.SetAlpha(0);
            queue.Enqueue(addedNotification);
        }

        return queue.Dequeue();
    }

    public void AddPickupNotification(int playerId, short buffId)
    {
        BuffResourceData buffData = GlobalResources.GetGlobalResources().GetBuffData(buffId);
        // No message is shown for a buff with no resource data or no Pickup entry. A missing buff
        // definition still shows, with placeholder text.
        if (buffData != null && buffData.Pickup != null)
        {
            KillNotification notification = GetNextKillNotification();
            string pickerName = GameSession.Instance.GetPlayerName(playerId);
            BuffDefinition buffDefinition = GlobalGameData.Data.GetBuff(buffId, false);
            string buffName = buffDefinition != null ? buffDefinition.DisplayName : "BUFFDEFMISSING";
            Color playerNameColor = GetColor(playerId);
            Texture buffTexture = GetPickupIcon(buffId);
            // Both names use the picking player's color, and the icon is drawn untinted.
            notification.SetValues(pickerName, playerNameColor, buffName, playerNameColor, buffTexture, Color.white, SecondsToShowNotifications);
            notification.SetAlpha(1);
            queue.Enqueue(notification);
        }
    }

    private Texture GetPickupIcon(short buffId)
    {
        Texture icon = null;
        BuffResourceData buffData = GlobalResources.GetGlobalResources().GetBuffData(buffId);
        if (buffData != null)
        {
            icon = buffData.NotificationIcon;
        }

        if (icon == null)
        {
            icon = UnknownPickupIcon;
        }

        return icon;
    }

    public partial class KillNotification
    {
        /// <summary>
        /// lastAlpha starts at -1 so that the first SetAlpha call with any other value actually
        /// applies.
        /// </summary>
        public KillNotification(Transform trans)
        {
            lastAlpha = -1f;
            gameObject = trans.gameObject;
            leftTextField = UITextField.FindOrCreate(trans.Find("LeftName"));
            leftTextFieldShadow = UITextField.FindOrCreate(trans.Find("LeftNameShadow"));
            rightTextField = UITextField.FindOrCreate(trans.Find("RightName"));
            rightTextFieldShadow = UITextField.FindOrCreate(trans.Find("RightNameShadow"));
            weaponIcon = trans.Find("WeaponIcon").GetComponent<UITexture>();
        }

        public void SetValues(string leftName, Color leftColor, string rightName, Color rightColor, Texture weaponTexture, Color weaponColor, float secondsShown)
        {
            leftTextField.text = leftName;
            leftTextField.color = leftColor;
            // Shadow copies get the same text but keep their own color.
            leftTextFieldShadow.text = leftName;
            rightTextField.text = rightName;
            rightTextField.color = rightColor;
            rightTextFieldShadow.text = rightName;
            weaponIcon.mainTexture = weaponTexture;
            weaponIcon.color = weaponColor;
            HideAt = Time.time + secondsShown;
            // Moves the row left by the right-hand name's width plus 70, and re-enables it. This
            // is the only place a row hidden by SetAlpha is turned back on.
            MathUtilities.SetLocalPosition(gameObject.transform, -70 - rightTextField.width, float.NaN, float.NaN);
            NGUITools.SetEnabled(gameObject, true);
        }

        /// <summary>
        /// Skips repeated values, which matters because Update calls this for every row on every
        /// frame.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            if (lastAlpha != alpha)
            {
                weaponIcon.alpha = alpha;
                leftTextField.alpha = alpha;
                leftTextFieldShadow.alpha = alpha;
                rightTextField.alpha = alpha;
                rightTextFieldShadow.alpha = alpha;
                if (alpha <= 0)
                {
                    NGUITools.SetEnabled(gameObject, false);
                }

                lastAlpha = alpha;
            }
        }
    }

    private float GetKillNotificationTopSpace()
    {
        return 0;
    }

    /// <summary>
    /// Outside team games, and for ids that are neither the local player nor a known remote player,
    /// the name is neutral.
    /// </summary>
    private Color GetColor(int playerId)
    {
        if (GameTypeUtilities.IsTeamGame(GameSession.Instance.GameType))
        {
            if (GameSession.Instance.LocalPlayer != null && playerId == GameSession.Instance.LocalPlayer.ServerId)
            {
                return FriendlyNameColor;
            }

            RemotePlayer remotePlayer;
            if (GameSession.Instance.RemotePlayers.TryGetValue(playerId, out remotePlayer))
            {
                return remotePlayer.IsHostile ? EnemyNameColor : FriendlyNameColor;
            }
        }

        return NeutralNameColor;
    }

    /// <summary>
    /// Caches the result for each id, including misses: an id with no kill icon is stored with the
    /// default texture, so its prefab is looked up only once.
    /// </summary>
    private Texture GetWeaponIcon(string weaponId, Texture defaultTexture)
    {
        if (!string.IsNullOrEmpty(weaponId))
        {
            if (WeaponIconsById.ContainsKey(weaponId))
            {
                return WeaponIconsById[weaponId];
            }

            GameObject weaponPrefab = WeaponLazyLoader.GetWeaponBasePrefab(weaponId);
            if (weaponPrefab != null)
            {
                WeaponFx weaponFx = weaponPrefab.GetComponent<WeaponFx>();
                if (weaponFx != null && weaponFx.KillIcon != null)
                {
                    WeaponIconsById[weaponId] = weaponFx.KillIcon;
                    return weaponFx.KillIcon;
                }
            }

            WeaponIconsById[weaponId] = defaultTexture;
        }

        return defaultTexture;
    }
}
