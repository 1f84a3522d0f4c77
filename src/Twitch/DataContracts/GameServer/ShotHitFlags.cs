using System;

namespace Twitch.DataContracts.GameServer
{
    [Flags]
    public enum ShotHitFlags : byte
    {
        None = 0,
        /// <summary>
        /// Each flag takes its own bit, so flags can be combined in the byte.
        /// </summary>
        IsHeadshot = 1 << 0,
    }
}
