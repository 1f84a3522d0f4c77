namespace Twitch.DataContracts
{
    /// <summary>
    /// Stored as a short; OK is 0, the default value.
    /// </summary>
    public enum ReturnCode : short
    {
        OK = 0,
        DontJoinAlreadyInSession = 1,
        GroupBlacklisted = 2,
        ObjectNotFound = 3,
        SpectateGameDoesNotExist = 4,
        SpectateGameIsClosed = 5,
        SpectateIsFull = 6,
        WriteMessage = 7,
    }
}
