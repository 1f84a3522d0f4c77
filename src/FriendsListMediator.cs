/*
 * Rebuilds the whole friends list whenever the list changes, a single friend changes, or the
 * update signal fires. OnRegister subscribes to those three sources and asks for an immediate
 * refresh, and OnRemove unsubscribes them. Each rebuild destroys every tile and creates one tile
 * per non-offline friend, with its join button bound to that friend's connect string. It then
 * dispatches the count and requests table repositioning twice: now, and again after the frame
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;
using IxroNix;
using System.Collections;

public partial class FriendsListMediator : strange.extensions.mediation.impl.Mediator {

  public FriendsListMediator() {}

  public override void OnRegister() {
    base.OnRegister();
    UpdateFriendsListSignal.AddListener(UpdateData);
    SingletonBehaviour<SteamManager>.Instance.OnFriendListUpdatedEvent.AddListener(UpdateData);
    SingletonBehaviour<SteamManager>.Instance.OnFriendUpdatedEvent.AddListener(UpdateFriendData);
    SingletonBehaviour<SteamManager>.Instance.RefreshFriendsList(Steamworks.EFriendFlags.k_EFriendFlagImmediate);
  }

  public override void OnRemove() {
    base.OnRemove();
    UpdateFriendsListSignal.RemoveListener(UpdateData);
    SingletonBehaviour<SteamManager>.Instance.OnFriendListUpdatedEvent.RemoveListener(UpdateData);
    SingletonBehaviour<SteamManager>.Instance.OnFriendUpdatedEvent.RemoveListener(UpdateFriendData);
  }

  /// <summary>
  /// A change to any single friend triggers the same full rebuild as a change to the list.
  /// </summary>
  void UpdateFriendData(SteamManager.SteamFriendUserInfo friend) {
    UpdateData();
  }

  void UpdateData() {
    view.FriendsListTable.Reposition();
    GameObjectUtilities.DestroyAllChildren(view.FriendsListTable.gameObject);

    view.FriendsListPanel.transform.localPosition = Vector3.zero;
    view.FriendsListTable.Reposition();
    // Offline friends are dropped, and the resulting count is what the presence bar shows as the
    // online friend number.
    var sortedList = UtilityTG.Where(SingletonBehaviour<SteamManager>.Instance.FriendList, u => u.PersonaState != Steamworks.EPersonaState.k_EPersonaStateOffline);
    int count = sortedList.Count;

    for(int i = 0; i < count; i++) {
      var friend = sortedList[i];
      var friendTileView = GameObjectUtilities.CreatePrefab<FriendTile>("Prefabs/UI/FriendsList/FriendTile", view.FriendsListTable.transform);

      UIEventListener.Get(friendTileView.JoinGameButton).onClick += g => {};
      friendTileView.SetFriendData(friend);
      friendTileView.PanelContents.draggablePanel = view.FriendsListPanel;

      // Reading the connect string here fixes it for each tile when the tile is built, not when it
      // is clicked.
      var conn = friend.RichConnectString;
      UIEventListener.Get(friendTileView.JoinGameButton).onClick += g => JoinClicked(conn);
    }

    var coll = NGUITools.AddWidgetCollider(view.gameObject);
    coll.center = new Vector3(coll.center.x, coll.center.y, 10);

    view.FriendsListTable.sorted = false;
    view.FriendsListTable.repositionNow = true;

    view.FriendCountChangedSignal.Dispatch(count);

    StartCoroutine(WaitForReposition());
  }

  /// <summary>
  /// Does nothing when no HomeServerManager instance exists.
  /// </summary>
  void JoinClicked(string connectString) {
    if (HomeServerManager.Instance != null)
      HomeServerManager.Instance.JoinFriendViaRichPresenceConnectString(connectString);
  }

  /// <summary>
  /// Sets repositionNow a second time, one end-of-frame after the rebuild set it the first time.
  /// </summary>
  IEnumerator WaitForReposition() {
    yield return new WaitForEndOfFrame();
    view.FriendsListTable.repositionNow = true;
  }
}
