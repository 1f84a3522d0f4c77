/*
 * Draws screen-space markers over world objects: game-mode icons such as capture-the-flag flags
 * and bases, and player nameplates. Both are taken from pooled GameObjectCollection instances that
 * InitInternals builds lazily, so either InitPanel or an early AddPlayer/RemovePlayer may create
 * them. SetGameType records the mode and Setup binds that mode's icons. Nameplates are added and
 * removed per player and looked up by ServerId for health, name and pwn updates. Each LateUpdate
 * repositions every in-use element against the local player's main camera and the bounds rect.
 * Colors come from lambdas, so they follow team and hostility changes.
 */
using System.Collections.Generic;
using IxroNix;
using Twitch;
using UnityEngine;
using System;

public partial class WorldOverlay : UIGenericPanel
{
    private enum IconType
    {
        NONE,
        CTF_FLAG,
        CTF_BASE
    };

    /// <summary>
    /// A non-generic subclass so Unity can serialize the IconType-to-Sprite map as a field.
    /// </summary>
    [System.Serializable]
    private class OverlayIcons : SerializableDictionary<IconType, Sprite>
    { }

    [SerializeField]
    private RectTransform bounds = null;
    [SerializeField]
    private OverlayIcons overlayIcons = null;

    private GameTypes currentGameType = default(GameTypes);
    /// <summary>
    /// Cleared by SetGameType so that the next Setup binds the icons for the new mode.
    /// </summary>
    private bool currentGameTypeInitialized = false;
    /// <summary>
    /// Guards InitInternals so the pools and the nameplate map are created only once.
    /// </summary>
    private bool initializedCollection = false;

    /// <summary>
    /// Icon colors use alpha 0.5 and name colors alpha 1, so icons are half transparent while names
    /// stay opaque.
    /// </summary>
    private static readonly Color COLOR_ICONS_FRIENDLY = ColorTG.FromHex(0x3CC3FF, 0.5f);
    private static readonly Color COLOR_ICONS_ENEMY = ColorTG.FromHex(0xFF453C, 0.5f);

    private static readonly Color COLOR_NAME_FRIENDLY = ColorTG.FromHex(0x2EB2EC, 1f);
    private static readonly Color COLOR_NAME_ENEMY = ColorTG.FromHex(0xFB3C1E, 1f);



    #region UIPanel Overrides

    protected override void InitPanel()
    {
        base.InitPanel();
        InitInternals();
    }

    #endregion

    #region Init Functions

    private void InitInternals()
    {
        if (initializedCollection)
        {
            return;
        }

        gameModeIconsEntriesCollection = new GameObjectCollection<WorldOverlayIcon>(defaultGameModeIconObject);
        nameplateEntriesCollection = new GameObjectCollection<WorldOverlayNameplate>(defaultNameplateObject);

        // Maps ServerId to the nameplate bound to that player, so each player has at most one.
        nameplatesActive = new Dictionary<int, WorldOverlayNameplate>();

        initializedCollection = true;
    }

    #endregion

    #region GameType Functions

    public void SetGameType(GameTypes gameType)
    {
        currentGameType = gameType;
        currentGameTypeInitialized = false;
    }

    public void Setup()
    {
        if (currentGameTypeInitialized)
        {
            return;
        }

        // Returning every icon first makes a repeated Setup rebind icons instead of stacking
        // duplicates.
        gameModeIconsEntriesCollection.ReturnAllInUse();
        switch (currentGameType)
        {
            // Unlisted modes fall through to the no-overlay case; only CTF binds icons.
            default:
            case GameTypes.NONE:
            case GameTypes.TDM:
                //No addition overlay elements
                break;
            case GameTypes.CTF:
                SetupCTF();
                break;
            case GameTypes.DOM:
                break;
            case GameTypes.INFECTED:
                break;
            case GameTypes.FIESTA:
                break;
            case GameTypes.Training:
                break;
        }
    }

    #endregion

    #region StartEnd Game Functions

    public void ResetWorldOverlay()
    {
        // The null checks let this run before InitInternals has built the pools.
        if (gameModeIconsEntriesCollection != null && gameModeIconsEntriesCollection.InUseCount > 0)
        {
            gameModeIconsEntriesCollection.ReturnAllInUse();
        }
        if (nameplateEntriesCollection != null && nameplateEntriesCollection.InUseCount > 0)
        {
            nameplateEntriesCollection.ReturnAllInUse();
            // The map is cleared only together with the nameplate pool, which keeps the two in
            // step.
            nameplatesActive.Clear();
        }
    }

    public void UpdateTeamColors()
    {
        if (gameModeIconsEntriesCollection.InUseCount > 0)
        {
            for (int i = 0; i < gameModeIconsEntriesCollection.InUseCount; i++)
            {
                gameModeIconsEntriesCollection.GetInUseObject(i).UpdateColors();
            }
        }

        if (nameplateEntriesCollection.InUseCount > 0)
        {
            for (int i = 0; i < nameplateEntriesCollection.InUseCount; i++)
            {
                nameplateEntriesCollection.GetInUseObject(i).UpdateColors();
            }
        }
    }

    #endregion

    #region Setup Functions

    private void SetupCTF()
    {
        // Nothing is bound unless both team flags exist. Once they do, the flag icons stay bound
        // even if the base check below fails.
        if (GameSession.Instance.TeamAFlag == null || GameSession.Instance.TeamBFlag == null)
        {
            return;
        }

        WorldOverlayIcon ctfFlagTeam1 = gameModeIconsEntriesCollection.GetObject();
        WorldOverlayIcon ctfFlagTeam2 = gameModeIconsEntriesCollection.GetObject();
        // Color, state and the numeric value are lambdas read later, so they track team and flag
        // state. The fourth argument is true only while the flag is away from its base, and the
        // fifth yields 1 while the flag is held and 3.25 otherwise.
        ctfFlagTeam1.Bind(GameSession.Instance.TeamAFlag.transform, GetIcon(IconType.CTF_FLAG), () => LocalPlayer.Instance.Team == TwitchTeams.TEAM1 ? COLOR_ICONS_FRIENDLY : COLOR_ICONS_ENEMY, () => GameSession.Instance.TeamAFlag.FlagState != CTFFlagState.BASE, () => GameSession.Instance.TeamAFlag.FlagState == CTFFlagState.HELD ? 1f : 3.25f, 0.75f);
        ctfFlagTeam2.Bind(GameSession.Instance.TeamBFlag.transform, GetIcon(IconType.CTF_FLAG), () => LocalPlayer.Instance.Team == TwitchTeams.TEAM2 ? COLOR_ICONS_FRIENDLY : COLOR_ICONS_ENEMY, () => GameSession.Instance.TeamBFlag.FlagState != CTFFlagState.BASE, () => GameSession.Instance.TeamBFlag.FlagState == CTFFlagState.HELD ? 1f : 3.25f, 0.75f);

        SO_FlagSpawn[] flagSpawns = FindObjectsOfType<SO_FlagSpawn>();
        // Base icons need exactly two SO_FlagSpawn objects in the scene. With any other count,
        // only the flag icons remain.
        if (flagSpawns.Length != 2)
        {
            Debug.LogError("This CTF map does not have two flag bases (it has " + flagSpawns.Length + "). The in-world flag status overlay will not work properly.");
            return;
        }

        WorldOverlayIcon ctfBaseTeam1 = gameModeIconsEntriesCollection.GetObject();
        WorldOverlayIcon ctfBaseTeam2 = gameModeIconsEntriesCollection.GetObject();
        // Each base's color lambda captures its own spawn, so friendly or enemy is recomputed from
        // the local player's current team.
        var fs0 = flagSpawns[0];
        var fs1 = flagSpawns[1];
        // Bases pass null where flags pass a state predicate, a fixed 3.25, and 1 as the last
        // argument.
        ctfBaseTeam1.Bind(flagSpawns[0].transform, GetIcon(IconType.CTF_BASE), () => fs0.Team == LocalPlayer.Instance.Team ? COLOR_ICONS_FRIENDLY : COLOR_ICONS_ENEMY, null, () => 3.25f, 1f);
        ctfBaseTeam2.Bind(flagSpawns[1].transform, GetIcon(IconType.CTF_BASE), () => fs1.Team == LocalPlayer.Instance.Team ? COLOR_ICONS_FRIENDLY : COLOR_ICONS_ENEMY, null, () => 3.25f, 1f);
    }

    #endregion

    #region Nameplate Functions

    public void AddPlayer(Player newPlayer)
    {
        // Makes sure the pools exist when players are added before InitPanel.
        InitInternals();

        // Ignores null players and ServerIds that already have a nameplate, so repeated adds
        // create no duplicates.
        if (newPlayer == null || nameplatesActive.ContainsKey(newPlayer.ServerId))
        {
            return;
        }

        WorldOverlayNameplate newNameplate = nameplateEntriesCollection.GetObject();
        // IsHostile is read each time the color is evaluated, not fixed when the player is added.
        newNameplate.Bind(newPlayer, () => newPlayer.IsHostile ? COLOR_NAME_ENEMY : COLOR_NAME_FRIENDLY);
        nameplatesActive.Add(newPlayer.ServerId, newNameplate);
    }

    public void RemovePlayer(Player p)
    {
        InitInternals();

        if (p == null || !nameplatesActive.ContainsKey(p.ServerId))
        {
            return;
        }

        // The nameplate goes back to the pool before its mapping is removed, so a later AddPlayer
        // can reuse it.
        nameplateEntriesCollection.ReturnInUseObject(nameplatesActive[p.ServerId]);
        nameplatesActive.Remove(p.ServerId);
    }

    public void UpdatePlayerHealth(Player p)
    {
        // Players without a nameplate are ignored; the name and pwn updates below use the same
        // check.
        if (!nameplatesActive.ContainsKey(p.ServerId))
        {
            return;
        }

        nameplatesActive[p.ServerId].UpdateHealthAndArmor();
    }

    public void UpdatePlayerName(Player p)
    {
        if (!nameplatesActive.ContainsKey(p.ServerId))
        {
            return;
        }

        nameplatesActive[p.ServerId].UpdateName();
    }

    public void SetPwnState(Player p, bool state, float time)
    {
        if (!nameplatesActive.ContainsKey(p.ServerId))
        {
            return;
        }

        nameplatesActive[p.ServerId].SetPwnable(state, time);
    }

    #endregion

    #region Update Functions

    /// <summary>
    /// LateUpdate runs after every Update, so positions use camera and target transforms that were
    /// already moved this frame.
    /// </summary>
    private void LateUpdate()
    {
        // Skips positioning until the local player and its main camera exist.
        if (LocalPlayer.Instance == null || LocalPlayer.Instance.MainCamera == null)
        {
            return;
        }

        Camera camera = LocalPlayer.Instance.MainCamera;

        if (gameModeIconsEntriesCollection.InUseCount > 0)
        {
            for (int i = 0; i < gameModeIconsEntriesCollection.InUseCount; i++)
            {
                gameModeIconsEntriesCollection.GetInUseObject(i).UpdatePositionAndVisibility(camera, bounds);
            }
        }

        if (nameplateEntriesCollection.InUseCount > 0)
        {
            for (int i = 0; i < nameplateEntriesCollection.InUseCount; i++)
            {
                nameplateEntriesCollection.GetInUseObject(i).UpdatePositionAndVisibility(camera, bounds);
            }
        }
    }

    #endregion

    #region Misc Helper Functions

    /// <summary>
    /// Returns null when no sprite is set for the type, and that null is passed on to Bind
    /// unchanged.
    /// </summary>
    private Sprite GetIcon(IconType icon)
    {
        if (overlayIcons.ContainsKey(icon))
        {
            return overlayIcons[icon];
        }
        else
        {
            return null;
        }
    }

    #endregion
}
