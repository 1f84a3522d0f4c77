/*
 * Wires the presence bar's controls. Settings opens a popup. Fullscreen toggles the display mode
 * but is disabled in the web player and the editor. The chat bubble turns red on an incoming
 * message while the chat log is locked and resets on click. The friends button toggles the friends
 * list. The list is hidden by moving it to y -4000 and shown by restoring the y it had at
 * registration, so DefaultYPos must be captured before the first ShowFriendsList call. Hiding the
 * whole bar also closes an open list.
 */
using UnityEngine;
using IxroNix;

using Twitch;
using Twitch.DataContracts;
using IxroNix.Networking;

partial class PresenceBarMediator : strange.extensions.mediation.impl.Mediator {

  public PresenceBarMediator() {
    defaultChatBubbleColor = new Color(0.86f, 0.86f, 0.86f);
  }

  public override void OnRegister() {
    ShowPresenceBarSignal.AddListener(OnShowPresenceBar);
    //show settings
    UIEventListener.Get(view.SettingsButton).onClick += go => PopupSignal.Dispatch(new SettingsPanelData(), true);

    //toggle to/from fullscreen
    if(Application.isWebPlayer || Application.isEditor)
      NGUITools.SetEnabled(view.FullscreenButton, false);
    else
      UIEventListener.Get(view.FullscreenButton).onClick += go => {
        GameOptionsManager.ToggleFullScreen();
        // The state is read back after toggling, so the two sprites follow the actual fullscreen
        // mode.
        bool toggled = GameOptionsManager.GetFullscreen();
        view.FullscreenButtonSprite.enabled = !toggled;
        view.ExitFullscreenButtonSprite.enabled = toggled;
      };

    UIEventListener.Get(view.ChatBubbleButton).onClick += OnChatBubbleClick;

    IncomingMessageSignal.AddListener(OnIncomingMessage);

    view.FriendsList.FriendCountChangedSignal.AddListener(OnFriendUpdate);

    view.FriendListButtonText.text = LocDataManager.GetString(LocStrings.FriendsList_Button);
    // Sizes the click sprite's x scale to the localized label's width plus 16, so a label 84 wide
    // gives 100.
    MathUtilities.SetLocalScale(view.FriendsListButtonClickSprite.transform, view.FriendListButtonText.width + 16f, float.NaN, float.NaN);

    UIEventListener.Get(view.FriendListButton).onClick += OnFriendButton;

    DefaultYPos = view.FriendsList.transform.localPosition.y;
    NGUITools.AddWidgetCollider(view.FriendListButton.gameObject);
    ShowFriendsList(false);


    UIEventListener.Get(view.FriendsList.CloseButton).onClick += OnFriendsListCloseButton;
  }

  void OnFriendsListCloseButton(GameObject go) {
    ShowFriendsList(false);
  }

  void ShowFriendsList(bool toShow) {
    float yTo = toShow ? DefaultYPos : -4000f;
    MathUtilities.SetLocalPosition(view.FriendsList.transform, float.NaN, yTo, float.NaN);
    FriendsListOpen = toShow;
    view.FriendsList.ShowFriendsListSignal.Dispatch(toShow);
  }

  void OnFriendButton(GameObject go) {
    ShowFriendsList(!FriendsListOpen);
  }

  void OnFriendUpdate(int friendCount) {
    view.OnlineFriendCount.text = LocDataManager.FormatString(LocStrings.FriendsList_OnlineCount, friendCount);
  }

  void OnIncomingMessage(ChatMessageChannel arg1, string arg2, Tuple2<System.Guid, string> arg3) {
    if(view.ChatLog.Locked) view.ChatBubble.color = Color.red;
  }

  void OnChatBubbleClick(GameObject go) {
    view.ChatLog.OnChatBubbleClick();
    view.ChatBubble.color = defaultChatBubbleColor;
  }

  public override void OnRemove() {
    ShowPresenceBarSignal.RemoveListener(OnShowPresenceBar);
  }

  void OnShowPresenceBar(bool visible) {
    // A hidden bar sits 40 units lower, at y -40.
    float yTo = visible ? 0f : -40f;
    MathUtilities.SetLocalPosition(view.transform, 0f, yTo, float.NaN);
    if(FriendsListOpen && (!visible)) {
      ShowFriendsList(false);
    }
  }
}
