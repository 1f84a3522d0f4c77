namespace Twitch.DataContracts.HomeServer
{
    public enum PartyLeaveReason : byte
    {
        /// <summary>
        /// Leave is 0 and the default; values are implicit, so their order matters.
        /// </summary>
        Leave,
        Kick,
        InactiveForTooLong,
    }
}
