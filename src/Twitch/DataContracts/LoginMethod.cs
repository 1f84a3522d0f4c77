namespace Twitch.DataContracts
{
    public enum LoginMethod : byte
    {
        /// <summary>
        /// Twitch is 0, so it is the value of an unset field.
        /// </summary>
        Twitch,
        Steam,
    }
}
