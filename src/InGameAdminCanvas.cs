/*
 * Admin-only in-game menu that survives scene loads and is toggled with Pause or Home while a game
 * session is connected. The top screen sends a player-list request and stores the chosen command
 * in pendingCommandWaitingForPlayerList. The response arrives through
 * OnReceivePlayerListForCommand, which lists players for that command. Picking a player opens a
 * mute duration menu or a yes/no confirm, and confirming sends a text command through the session.
 * Every screen clears the old options before adding new ones, and a canvas alpha above 0.5 counts
 * as shown.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using UnityEngine.UI;

using IxroNix.UtilityTG;

public partial class InGameAdminCanvas : SingletonBehaviour<InGameAdminCanvas>
{
    private LogObject log = new LogObject(Color.blue, "InGameAdminCanvas", LogObject.Level.Debug);
    
    [SerializeField] private CanvasGroup topCanvasGroup;
    [SerializeField] private Text titleText;
    [SerializeField] private RectTransform optionsContainer;

    /// <summary>
    /// Each entry is both the label and the command word. "List Players" is matched by its "list"
    /// prefix, and "Kick" and "Mute" are lower-cased into the sent command.
    /// </summary>
    private List<string> topCommands = new List<string> { "List Players", "Kick", "Mute" };
    /// <summary>
    /// Set when a player list is requested and cleared once the response is handled, so a list
    /// arriving with no request pending is ignored.
    /// </summary>
    private string pendingCommandWaitingForPlayerList;

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        // Must exist before Hide, since Hide clears this list.
        visibleOptions = new List<AdminCanvasOption>();
        Hide();
    }

    private void Update()
    {
        if (GameSession.Instance != null && GameSession.Instance.Connected)
        {
            if (Input.GetKeyDown(KeyCode.Pause) || Input.GetKeyDown(KeyCode.Home))
            {
                Toggle();
            }
        }
        else if (topCanvasGroup.alpha > 0.5f)
        {
            // Losing the session closes a menu that is still open.
            Hide();
        }
    }

    public void Toggle()
    {
        if (topCanvasGroup.alpha > 0.5f)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void Show()
    {
        topCanvasGroup.alpha = 1f;
        topCanvasGroup.blocksRaycasts = true;
        topCanvasGroup.interactable = true;

        ShowTopCommands();
    }

    public void Hide()
    {
        ClearVisibleOptions();

        topCanvasGroup.alpha = 0f;
        topCanvasGroup.blocksRaycasts = false;
        topCanvasGroup.interactable = false;
    }

    public void CheckAvailability()
    {
        // Without a loaded profile or admin rights the whole object is destroyed, taking the key
        // toggle with it.
        if (ProfileManager.Profile == null || ProfileManager.IsAdmin == false)
        {
            log.Log("Destroying the admin canvas muhahahaha");
            Destroy(gameObject);
        }
    }

    public void OnReceivePlayerListForCommand(AdminRequestPlayerListResponse.PlayerData[] players)
    {
        if (!string.IsNullOrEmpty(pendingCommandWaitingForPlayerList))
        {
            if (pendingCommandWaitingForPlayerList.StartsWith("list", StringComparison.OrdinalIgnoreCase))
            {
                titleText.text = string.Format("Player list ({0} player{1})", players.Length, (players.Length == 1 ? string.Empty : "s"));
            }
            else
            {
                titleText.text = string.Format("{0} ({1} player{2} available)", pendingCommandWaitingForPlayerList, players.Length, (players.Length == 1 ? string.Empty : "s"));
            }

            ClearVisibleOptions();

            // The command is copied because the field is cleared below before any option can be
            // chosen. p is declared inside the loop so each callback keeps its own player.
            string cmd = pendingCommandWaitingForPlayerList;
            for (int i = 0; i < players.Length; i++)
            {
                AdminRequestPlayerListResponse.PlayerData p = players[i];
                AddVisibleOption(i + 1, players.Length + 1, GetPlayerListStringForCommand(cmd, p, i), () => HandlePotentialExtraOptionsForCommand(cmd, p));
            }
            // Players are numbered from 1 and back gets 0, with the count one more than the
            // entries; every screen uses this scheme.
            AddVisibleOption(0, players.Length + 1, "(Back)", ShowTopCommands);

            pendingCommandWaitingForPlayerList = null;
        }
    }

    private string GetPlayerListStringForCommand(string cmd, AdminRequestPlayerListResponse.PlayerData player, int index)
    {
        if (cmd.StartsWith("list", StringComparison.OrdinalIgnoreCase))
        {
            // The list view shows steamId, ip left-aligned in 15 characters, accountId and name.
            // Command screens show only steamId and name.
            return string.Format("[{0}][{1,-15}][{2}] {3}", player.steamId, player.ip, player.accountId, player.accountName);
        }
        else
        {
            return string.Format("[{0}] {1}", player.steamId, player.accountName);
        }
    }

    private void HandlePotentialExtraOptionsForCommand(string cmd, AdminRequestPlayerListResponse.PlayerData player)
    {
        // Mute opens a duration menu, choosing a player in the list view does nothing, and any
        // other command goes straight to a confirm.
        if (cmd.Equals("mute", StringComparison.OrdinalIgnoreCase))
        {
            // Durations are sent in seconds: 60, 600, 1800, 3600, 86400 and 604800. Counting
            // unmute and back, the menu has eight entries.
            titleText.text = string.Format("Mute '{0}' for:", player.accountName);

            // Clear previous options
            ClearVisibleOptions();

            // Add options
            AddVisibleOption(1, 8, "1 min", () => ShowConfirm(
                                                                string.Format("Really mute '{0}' for {1}?", player.accountName, "1 min"),
                                                                () => ExecuteCommand("mute", player.steamId, ((ulong)(60)).ToString()),
                                                                () => ShowTopCommands()));

            // Add options
            AddVisibleOption(2, 8, "10 min", () => ShowConfirm(
                                                                string.Format("Really mute '{0}' for {1}?", player.accountName, "10 min"),
                                                                () => ExecuteCommand("mute", player.steamId, ((ulong)(600)).ToString()),
                                                                () => ShowTopCommands()));

            // Add options
            AddVisibleOption(3, 8, "30 min", () => ShowConfirm(
                                                                string.Format("Really mute '{0}' for {1}?", player.accountName, "30 min"),
                                                                () => ExecuteCommand("mute", player.steamId, ((ulong)(1800)).ToString()),
                                                                () => ShowTopCommands()));

            // Add options
            AddVisibleOption(4, 8, "1 hour", () => ShowConfirm(
                                                                string.Format("Really mute '{0}' for {1}?", player.accountName, "1 hour"),
                                                                () => ExecuteCommand("mute", player.steamId, ((ulong)(3600)).ToString()),
                                                                () => ShowTopCommands()));

            // Add options
            AddVisibleOption(5, 8, "1 day", () => ShowConfirm(
                                                                string.Format("Really mute '{0}' for {1}?", player.accountName, "1 day"),
                                                                () => ExecuteCommand("mute", player.steamId, ((ulong)(24 * 3600)).ToString()),
                                                                () => ShowTopCommands()));

            // Add options
            AddVisibleOption(6, 8, "1 week", () => ShowConfirm(
                                                                string.Format("Really mute '{0}' for {1}?", player.accountName, "1 week"),
                                                                () => ExecuteCommand("mute", player.steamId, ((ulong)(7 * 24 * 3600)).ToString()),
                                                                () => ShowTopCommands()));

            // Unmute is sent as a mute with duration 0.
            AddVisibleOption(7, 8, "(Unmute)", () => ShowConfirm(
                                                                string.Format("Really unmute '{0}'?", player.accountName),
                                                                () => ExecuteCommand("mute", player.steamId, "0"),
                                                                () => ShowTopCommands()));

            // Back button
            AddVisibleOption(0, 8, "(Back)", ShowTopCommands);
        }
        else if (cmd.StartsWith("list", StringComparison.OrdinalIgnoreCase))
        {
        }
        else
        {
            // The command is sent with no arguments. "No" returns to the top screen, not to the
            // player list.
            ShowConfirm(string.Format("Really {0} '{1}'?", cmd, player.accountName),
                                                    () => ExecuteCommand(cmd, player.steamId, string.Empty),
                                                    () => ShowTopCommands());
        }
    }

    private void AddVisibleOption(int num, int count, string title, Action onCommandChooseCallback)
    {
        // Scale is reset after reparenting because SetParent keeps world scale by default.
        AdminCanvasOption option = Instantiate(optionPrefab);
        option.transform.SetParent(optionsContainer);
        option.transform.localScale = Vector3.one;
        option.SetData(num, count, title);
        if (onCommandChooseCallback != null)
        {
            option.OnChooseCallback += () => { onCommandChooseCallback(); };
        }
    }

    private void ClearVisibleOptions()
    {
        // The tracked list is destroyed and emptied, and then every child of the container is
        // destroyed too, so anything under it goes whether tracked or not.
        visibleOptions.ForEach(a => Destroy(a.gameObject));
        visibleOptions.Clear();
        // In case this is called multiple times every update frame while the canvas is coming down,
        // which by the time the prefabs are actually destroyed, there could be multiple options 
        // pile up in the visible options container.
        GameObjectUtilities.DestroyAllChildren(optionsContainer, false);
    }

    private void ShowTopCommands()
    {
        titleText.text = "Offensive Combat: Admin Menu";

        ClearVisibleOptions();

        for (int i = 0; i < topCommands.Count; i++)
        {
            string s = topCommands[i];
            // s is copied each iteration so each callback captures its own command; capturing i
            // would give every callback the final loop value.
            AddVisibleOption(i + 1, topCommands.Count + 1, topCommands[i], () => ShowPlayerListForCommand(s));
        }
        // Back on the top screen closes the menu.
        AddVisibleOption(0, topCommands.Count + 1, "(Back)", Hide);
    }

    private void ShowPlayerListForCommand(string cmd)
    {
        titleText.text = "Loading player list...";

        ClearVisibleOptions();

        if (GameSession.Instance != null && GameSession.Instance.Connected)
        {
            // The pending command is set before the request goes out so the response can find it.
            // When offline nothing is requested and the screen stays empty.
            pendingCommandWaitingForPlayerList = cmd;

            GameSession.Instance.Client.CallOperation(OpCode.AdminRequestPlayerList, true);
        }
        else
        {
            titleText.text = "Could not fetch player list (not connected)";
        }
    }

    private void ShowConfirm(string title, Action yesCallback, Action noCallback)
    {
        titleText.text = title;

        ClearVisibleOptions();

        // Yes takes number 1 and No takes 0, matching the back slot on the other screens.
        AddVisibleOption(1, 2, "Yes", yesCallback);
        AddVisibleOption(0, 2, "No", noCallback);
    }

    private void ExecuteCommand(string command, UInt64 onPlayer, string withArgs)
    {
        if (GameSession.Instance != null && GameSession.Instance.Connected)
        {
            // Sent in lower case as "<command> <steamId> <args>", for example "mute <id> 600". A
            // command without arguments ends with a trailing space.
            string fullCommand = string.Format("{0} {1} {2}", command.ToLowerInvariant(), onPlayer, withArgs);

            log.Log("Executing - /{0}", fullCommand);

            GameSession.Instance.SendCommand(fullCommand, (h) =>
            {
                Debug.LogFormat("Callback for {0} says {1}", command, h);
            });

            // The menu closes right after sending; the callback only logs the reply.
            Hide();
        }
        else
        {
            log.LogError("Failed to execute '/{0}' (not connected to server).", command);
            // The error is also shown as a server alert in chat, but only when a session UI with
            // chat exists.
            if (PrefabSingletonBehaviour<SessionUIRoot>.Instance != null &&
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat != null)
            {
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.AddMessage(new ChatMessage
                {
                    Channel = ChatMessageChannel.ServerAlert,
                    Message = "Could not execute command (not connected)."
                });
            }
        }
    }
}
