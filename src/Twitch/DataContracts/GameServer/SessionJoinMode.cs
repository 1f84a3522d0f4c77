namespace Twitch.DataContracts.GameServer
{
    public enum SessionJoinMode : byte
    {
        Normal = 0,
        /// <summary>
        /// Player and Join are aliases of Normal, so all three share byte 0.
        /// </summary>
        Player = Normal,
        Join = Normal,
        Spectator = 1,
    }
}
