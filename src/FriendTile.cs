/*
 * Fills one friend row from a friend-info record: it picks a localized status line, builds the
 * display name, gives the name, status and indicator one shared color, sets the avatar, and shows
 * the join button only for a friend in this game who has rich status text. Status precedence: a
 * friend in this game shows their rich status or "online"; a friend in another game shows "in
 * game"; anyone else gets their persona state mapped to a localized string.
 */
using UnityEngine;
using Twitch;

public partial class FriendTile : MonoBehaviour {
  public void SetFriendData(SteamManager.SteamFriendUserInfo data) {
    var status = data.IsInThisGame() ? (string.IsNullOrEmpty(data.RichStatus) ? LocDataManager.GetString(LocStrings.FriendState_Online) : data.RichStatus) : (data.GameInfo.HasValue ? LocDataManager.GetString(LocStrings.FriendState_InGame) : SteamStateToLocString(data.PersonaState));

    // The outer format adds a space and the inner format adds another, so "Ann" with nickname "Bo"
    // gives "Ann  (Bo)", and no nickname gives "Ann " with a trailing space.
    Name.text = string.Format("{0} {1}", data.Username, string.IsNullOrEmpty(data.Nickname) ? string.Empty : string.Format(" ({0})", data.Nickname));
    // The color depends on GameInfo alone, not on the status branch chosen above.
    var stateColor = data.GameInfo.HasValue ? inGameColor : onlineColor;
    Status.color = Name.color = Indicator.color = stateColor;
    Status.text = status;

    PortraitImage.mainTexture = data.AvatarImage;

    NGUITools.SetActive(JoinGameButton.gameObject, data.IsInThisGame() && !string.IsNullOrEmpty(data.RichStatus));
  }

  /// <summary>
  /// A persona state not listed here falls to the default, which gives an empty status text.
  /// </summary>
  string SteamStateToLocString(Steamworks.EPersonaState personaState) {
    switch (personaState) {
      case Steamworks.EPersonaState.k_EPersonaStateOffline:
        return LocDataManager.GetString(LocStrings.FriendState_Offline);
      case Steamworks.EPersonaState.k_EPersonaStateOnline:
        return LocDataManager.GetString(LocStrings.FriendState_Online);
      case Steamworks.EPersonaState.k_EPersonaStateBusy:
        return LocDataManager.GetString(LocStrings.FriendState_Busy);
      case Steamworks.EPersonaState.k_EPersonaStateAway:
        return LocDataManager.GetString(LocStrings.FriendState_Away);
      case Steamworks.EPersonaState.k_EPersonaStateSnooze:
        return LocDataManager.GetString(LocStrings.FriendState_Snooze);
      case Steamworks.EPersonaState.k_EPersonaStateLookingToTrade:
        return LocDataManager.GetString(LocStrings.FriendState_LookToTrade);
      case Steamworks.EPersonaState.k_EPersonaStateLookingToPlay:
        return LocDataManager.GetString(LocStrings.FriendState_LookToPlay);
      default:
        return string.Empty;
    }
  }
}
