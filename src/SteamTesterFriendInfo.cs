/*
 * Fills one friend row's avatar, name and status labels; a null game status shows Not in-game,
 * while an empty string is shown as is.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SteamTesterFriendInfo : MonoBehaviour
{
        public void SetAvatarImage(Texture2D texture)
        {
            avatarImage.texture = texture;
        }

        public void SetData(string username, string userStatusText, Color statusColor, string gameStatusText, Color gameStatusColor)
        {
            Username.text = username;
            status.text = userStatusText;
            status.color = statusColor;
            gameStatus.text = ((gameStatusText == null) ? "Not in-game" : gameStatusText);
            gameStatus.color = gameStatusColor;
        }
}
