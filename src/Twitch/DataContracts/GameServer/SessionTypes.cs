namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Public is 0, so it is the value of an unset field.
    /// </summary>
    public enum SessionTypes : byte
    {
        Public,
        Custom,
    }
}
