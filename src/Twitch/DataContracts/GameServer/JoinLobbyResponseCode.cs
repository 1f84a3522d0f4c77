namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Byte-backed: Success is 0 and SessionChange is 1, so keep this order.
    /// </summary>
    public enum JoinLobbyResponseCode : byte
    {
        Success,
        SessionChange,
    }
}
