namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Stored as a byte. Success is 0, so an unset or default Code reads as success.
    /// </summary>
    public enum JoinSessionResponseCode : byte
    {
        Success,
        RejectedByGameServer,
    }
}
