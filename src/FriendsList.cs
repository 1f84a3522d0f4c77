/*
 * Creates the view's friend-count and list-visibility signals at construction.
 */
using UnityEngine;
using IxroNix;
using strange.extensions.signal.impl;

public partial class FriendsList : BaseView {
  public FriendsList() {
    FriendCountChangedSignal = new Signal<int>();
    ShowFriendsListSignal = new Signal<bool>();
  }
}
