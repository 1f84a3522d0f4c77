using System;

namespace Twitch.DataContracts.HomeServer.FriendsList
{
    public class Friend
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public byte Priority { get; set; }
    }
}
