namespace Twitch.Shared
{
    public static class Networking
    {
        public static class Events
        {
            /// <summary>
            /// Declares no members; any value must come from a cast.
            /// </summary>
            public enum EventCode : byte
            {
            }
        }
    }
}
