namespace Twitch
{
    /// <summary>
    /// Stored as a byte; None is 0, the default value.
    /// </summary>
    public enum ProjectileHitActions : byte
    {
        None,
        Remove,
        Stick,
        Explode,
    }
}
