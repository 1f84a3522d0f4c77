namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Byte codes in declaration order; Sound is 0, the default value.
    /// </summary>
    public enum ServerToDroppedItemActions : byte
    {
        Sound,
    }
}
