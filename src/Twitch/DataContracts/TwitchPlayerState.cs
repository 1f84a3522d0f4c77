namespace Twitch.DataContracts
{
    public enum TwitchPlayerState : byte
    {
        Normal,
    }
}
