using System;
using System.Collections.Generic;

namespace Twitch.DataContracts.HomeServer
{
    public class FriendsList : CompactDataContract
    {
        /// <summary>
        /// Keyed by Guid, so each id appears once; Friend.Id is a separate copy of that Guid.
        /// </summary>
        public Dictionary<Guid, Friend> Friends { get; set; } = new Dictionary<Guid, Friend>();

        public class Friend
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Note { get; set; }
            public byte Priority { get; set; }
            public bool InGame { get; set; }
            public bool InLobby { get; set; }
            /// <summary>
            /// Guid.Empty when unset.
            /// </summary>
            public Guid GameSessionId { get; set; }
        }
    }
}
