namespace Twitch.DataContracts
{
    /// <summary>
    /// Byte-backed with implicit values counting up from Unknown = 0, so inserting or reordering
    /// members renumbers every later code.
    /// </summary>
    public enum DisconnectReasonCode : byte
    {
        Unknown,
        DisconnectedByServer,
        DuplicateLogin,
        GameServerMigration,
        HostSettingsCouldNotMatch,
        LobbyShutdown,
        MatchmakingEntitlementCacheTagMismatch,
        MatchmakingEntitlementClient,
        MatchmakingEntitlementError,
        MatchmakingEntitlementRequired,
        MatchmakingEntitlementServer,
        MatchmakingFailedHandshake,
        MatchmakingFailedLoadCertificate,
        MatchmakingFailedServerBusy,
        MatchmakingFailedUserLimit,
        MatchmakingFailedWrongSlot,
        MatchmakingPlayerBanned,
        MatchmakingPlayerKicked,
        MatchmakingPlayerTimeoutReconnectAllowed,
        MatchmakingPlayerTimeoutReconnectNotAllowed,
        MaxQueueSizeExceeded,
    }
}
