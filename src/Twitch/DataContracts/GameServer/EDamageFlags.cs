using System;

namespace Twitch.DataContracts.GameServer
{
    // The server's view of Twitch.DamageFlags: the same bits.
    [Flags]
    public enum EDamageFlags
    {
        None = 0,
        Headshot = Twitch.DamageFlags.Headshot,
        Nutshot = Twitch.DamageFlags.Nutshot,
    }
}
