namespace Twitch.DataContracts.HomeServer
{
    /// <summary>
    /// Codes are explicit and start at 1, so 0 is undefined; renumbering breaks peers that use the
    /// old values.
    /// </summary>
    public enum EventCode : byte
    {
        FullProfile = 1,
        ProfileChange = 2,
        PreDisconnect = 3,
        Chat = 4,
        LocChat = 5,
        LootNotification = 6,
        LootNotificationParty = 7,
        FriendsListFull = 8,
        FriendsListUpdate = 9,
        FriendsListUpdateFriend = 10,
        FriendsListRemoveFriend = 11,
        PartyInvite = 12,
        PartyInviteExpire = 13,
        PartyJoin = 14,
        PartyLeave = 15,
        PartyMemberAdd = 16,
        PartyMemberRemove = 17,
        PartyMemberUpdate = 18,
        PartySetLeader = 19,
    }
}
