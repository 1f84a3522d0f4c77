namespace Twitch.DataContracts.GameServer
{
    // Operations sent to the game and lobby servers. Names that the lobby, the session and the client use
    // for the same operation share a value.
    public enum OpCode : byte
    {
        Authenticate = 1,
        GameServer_Authenticate = Authenticate,
        GameAuthenticate = Authenticate,
        JoinSession = 2,
        SessionInfo = 3,
        RequestSessionInfo = SessionInfo,
        SessionList = 4,
        JoinLobby = JoinSession,
        LobbyInfo = SessionInfo,
        GameServer_LobbyInfo = LobbyInfo,
        LobbyMapVote = 7,
        GameServer_MapVote = LobbyMapVote,
        MapVote = LobbyMapVote,
        GameServer_GameVariationVote = 8,
        AccountNameChanged = 9,
        SendChat = 10,
        SendCommand = 11,
        AdminRequestPlayerList = 12,
        SendClientPlayerActions = 13,
        SendClientPlayerState = 14,
        MovingPlatformTrigger = 15,
        CreatePlayer = 16,
        ReserveSession = 17,
        FireWeapon = 18,
        ClientSideConsumable = 19,
    }
}
