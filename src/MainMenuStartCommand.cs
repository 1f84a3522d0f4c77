/*
 * Prepares the main menu. It configures the chat log, starts the weapon tree tutorial when the
 * profile's tracking flag asks for it, requests retention awards, refreshes the friends list and
 * replays any join-friend request stored before it ran. A successful awards check opens the daily
 * rewards popup. When that popup closes and a sale image is configured, a sale dialog follows;
 * closing the sale dialog can open the shop and then reruns the startup checks.
 */
using Twitch.Client.Signals.PresenceBar;
using UnityEngine;
using Twitch.Client.Signals.MainMenu.WeaponTree;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Signals;
using Twitch.Client.Shared.Model.Popup;
using strange.extensions.command.impl;

public class MainMenuStartCommand : Command
{
    /// <summary>
    /// Static, so it outlives any command instance; a request stored here is dispatched by the next
    /// Execute, which then clears it so it is sent only once.
    /// </summary>
    public static JoinFriendSignalStruct pendingJoinFriendRequest = null;

    #region Injection
    [Inject]
    public JoinFriendGameSignal JoinFriendGameSignal { get; set; }

    [Inject]
    public AvatarPartDrops AvatarPartDrops { get; set; }

    [Inject]
    public PopupSignal PopupSignal { get; set; }

    [Inject]
    public UITutorialWeaponTreeSignal UITutorialWeaponTreeSignal { get; set; }

    [Inject]
    public ConfigureChatLogSignal ConfigureChatLogSignal { get; set; }

    [Inject]
    public NavigationSignal NavigationSignal { get; set; }

    [Inject]
    public ChatLogScrimRequiredSignal ChatLogScrimRequiredSignal { get; set; }

    [Inject]
    public UpdateFriendsListSignal UpdateFriendsListSignal { get; set; }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        SetupMainMenuChatLog();
        StartupChecks();
        // The awards check answers asynchronously, and the popups chain from
        // dailyRewardsCheckCallback after Execute has returned.
        ProfileManager.CheckRetentionAwards(dailyRewardsCheckCallback);
        UpdateFriendsListSignal.Dispatch();
        if(pendingJoinFriendRequest != null)
        {
            JoinFriendGameSignal.Dispatch(pendingJoinFriendRequest);
            pendingJoinFriendRequest = null;
        }
    }

    /// <summary>
    /// Sale dialog callback: a true openShop shows the shop navigable first, and the tutorial check
    /// then runs again whichever way the dialog was closed.
    /// </summary>
    private void saleDialogClosed(bool openShop)
    {
        if(openShop)
        {
            NavigationSignal.Dispatch(NavigableType.Shop, true);
        }

        StartupChecks();
    }

    private void StartupChecks()
    {
        bool needsWeaponTreeTutorialFlag = false;
        // True only when the tracking flag exists and is set; then the weapon tree tutorial starts.
        bool weaponTreeTutorialDataMissing = ProfileManager.Profile.Tracking.TryGetBoolFlag("NeedsWeaponTreeTutorial", out needsWeaponTreeTutorialFlag) && needsWeaponTreeTutorialFlag;
        if (weaponTreeTutorialDataMissing)
        {
            UITutorialWeaponTreeSignal.Dispatch();
        }
    }

    private void dailyRewardsCheckCallback(ReturnCode code, CheckRetentionAwardsResponse response)
    {
        // The rewards popup is skipped when the check fails and also while a GameSession instance
        // exists.
        if(code == ReturnCode.OK && GameSession.Instance == null)
        {
            if(!string.IsNullOrEmpty(GlobalGameData.Data.GameSettings.SaleDialogImage))
            {
                // Requests the sale image with null callbacks before the rewards popup opens,
                // ahead of the sale dialog that uses the same image URL.
                WebTextureManager.GetLocaleSpecificWebTexture(GlobalGameData.Data.GameSettings.SaleDialogImage, TextureFormat.ARGB32, null, null);
            }
            UI_DailyRewardPopup.Create(response, dailyRewardsPopupClosed);
        }
    }

    private void dailyRewardsPopupClosed()
    {
        // With no sale image configured, closing the rewards popup shows nothing further and the
        // startup checks are not rerun.
        if (string.IsNullOrEmpty(GlobalGameData.Data.GameSettings.SaleDialogImage))
        {
            return;
        }

        var saleDialogData = new SaleDialogData();
        saleDialogData.BodyText = LocDataManager.GetString(LocStrings.SaleDialogText);
        saleDialogData.ShopButtonText = LocDataManager.GetString(LocStrings.DialogYes);
        saleDialogData.CloseButtonText = LocDataManager.GetString(LocStrings.DialogNo);
        saleDialogData.ImageUrl = GlobalGameData.Data.GameSettings.SaleDialogImage;
        saleDialogData.Callback = saleDialogClosed;
        PopupSignal.Dispatch(saleDialogData, true);
    }

    private void SetupMainMenuChatLog()
    {
        ChatLogConfig chatLogConfig = new ChatLogConfig();
        chatLogConfig.Enabled = true;
        chatLogConfig.IsSticky = false;
        // The chat log sits at (10, 90); the saved height and width prefs fall back to 0.25 and
        // 500 pixels when they are not set.
        chatLogConfig.Location = new Vector3(10.0f, 90.0f);
        chatLogConfig.VerticalExtent = ClientPrefs.GetFloat(ChatLog.ClientPrefsHeightString, 0.25f);
        chatLogConfig.WidthInPixels = ClientPrefs.GetFloat(ChatLog.ClientPrefsWidthString, 500.0f);
        ConfigureChatLogSignal.Dispatch(chatLogConfig);
        
        ChatLogScrimRequiredSignal.Dispatch(false);
    }
    #endregion Command Execution
}
