// Stand-in for Steamworks.NET's handle types, enums and callback structs (Steamworks): plain values, as Steamworks.NET names them.
using System;

namespace Steamworks
{
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();
		public ulong m_SteamID;

		public CSteamID(ulong ulSteamID) { m_SteamID = ulSteamID; }

		public bool IsValid() { return m_SteamID != 0; }
		public override string ToString() { return m_SteamID.ToString(); }
		public override bool Equals(object other) { return other is CSteamID && this == (CSteamID)other; }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
		public static explicit operator CSteamID(ulong value) { return new CSteamID(value); }
		public static explicit operator ulong(CSteamID that) { return that.m_SteamID; }
	}

	public struct AppId_t : IEquatable<AppId_t>
	{
		public static readonly AppId_t Invalid = new AppId_t(0);
		public uint m_AppId;

		public AppId_t(uint value) { m_AppId = value; }

		public override string ToString() { return m_AppId.ToString(); }
		public override bool Equals(object other) { return other is AppId_t && this == (AppId_t)other; }
		public bool Equals(AppId_t other) { return m_AppId == other.m_AppId; }
		public override int GetHashCode() { return m_AppId.GetHashCode(); }
		public static bool operator ==(AppId_t x, AppId_t y) { return x.m_AppId == y.m_AppId; }
		public static bool operator !=(AppId_t x, AppId_t y) { return !(x == y); }
		public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
		public static explicit operator uint(AppId_t that) { return that.m_AppId; }
	}

	public struct CGameID : IEquatable<CGameID>
	{
		public ulong m_GameID;

		public CGameID(ulong GameID) { m_GameID = GameID; }
		public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }

		public bool IsValid() { return m_GameID != 0; }
		public AppId_t AppID() { return new AppId_t((uint)(m_GameID & 0xFFFFFFul)); }
		public override string ToString() { return m_GameID.ToString(); }
		public override bool Equals(object other) { return other is CGameID && this == (CGameID)other; }
		public bool Equals(CGameID other) { return m_GameID == other.m_GameID; }
		public override int GetHashCode() { return m_GameID.GetHashCode(); }
		public static bool operator ==(CGameID x, CGameID y) { return x.m_GameID == y.m_GameID; }
		public static bool operator !=(CGameID x, CGameID y) { return !(x == y); }
		public static explicit operator CGameID(ulong value) { return new CGameID(value); }
		public static explicit operator ulong(CGameID that) { return that.m_GameID; }
	}

	public struct HAuthTicket : IEquatable<HAuthTicket>
	{
		public static readonly HAuthTicket Invalid = new HAuthTicket(0);
		public uint m_HAuthTicket;

		public HAuthTicket(uint value) { m_HAuthTicket = value; }

		public override string ToString() { return m_HAuthTicket.ToString(); }
		public override bool Equals(object other) { return other is HAuthTicket && this == (HAuthTicket)other; }
		public bool Equals(HAuthTicket other) { return m_HAuthTicket == other.m_HAuthTicket; }
		public override int GetHashCode() { return m_HAuthTicket.GetHashCode(); }
		public static bool operator ==(HAuthTicket x, HAuthTicket y) { return x.m_HAuthTicket == y.m_HAuthTicket; }
		public static bool operator !=(HAuthTicket x, HAuthTicket y) { return !(x == y); }
		public static explicit operator HAuthTicket(uint value) { return new HAuthTicket(value); }
		public static explicit operator uint(HAuthTicket that) { return that.m_HAuthTicket; }
	}

	public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }

		public override string ToString() { return m_SteamAPICall.ToString(); }
		public override bool Equals(object other) { return other is SteamAPICall_t && this == (SteamAPICall_t)other; }
		public bool Equals(SteamAPICall_t other) { return m_SteamAPICall == other.m_SteamAPICall; }
		public override int GetHashCode() { return m_SteamAPICall.GetHashCode(); }
		public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) { return x.m_SteamAPICall == y.m_SteamAPICall; }
		public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) { return !(x == y); }
		public static explicit operator SteamAPICall_t(ulong value) { return new SteamAPICall_t(value); }
		public static explicit operator ulong(SteamAPICall_t that) { return that.m_SteamAPICall; }
	}

	public struct SteamLeaderboard_t : IEquatable<SteamLeaderboard_t>
	{
		public ulong m_SteamLeaderboard;

		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }

		public override string ToString() { return m_SteamLeaderboard.ToString(); }
		public override bool Equals(object other) { return other is SteamLeaderboard_t && this == (SteamLeaderboard_t)other; }
		public bool Equals(SteamLeaderboard_t other) { return m_SteamLeaderboard == other.m_SteamLeaderboard; }
		public override int GetHashCode() { return m_SteamLeaderboard.GetHashCode(); }
		public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y) { return x.m_SteamLeaderboard == y.m_SteamLeaderboard; }
		public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y) { return !(x == y); }
		public static explicit operator SteamLeaderboard_t(ulong value) { return new SteamLeaderboard_t(value); }
		public static explicit operator ulong(SteamLeaderboard_t that) { return that.m_SteamLeaderboard; }
	}

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultNoConnection = 3,
		k_EResultInvalidParam = 8
	}

	public enum EPersonaState
	{
		k_EPersonaStateOffline = 0,
		k_EPersonaStateOnline = 1,
		k_EPersonaStateBusy = 2,
		k_EPersonaStateAway = 3,
		k_EPersonaStateSnooze = 4,
		k_EPersonaStateLookingToTrade = 5,
		k_EPersonaStateLookingToPlay = 6,
		k_EPersonaStateInvisible = 7,
		k_EPersonaStateMax
	}

	[Flags]
	public enum EFriendFlags
	{
		k_EFriendFlagNone = 0x00,
		k_EFriendFlagBlocked = 0x01,
		k_EFriendFlagFriendshipRequested = 0x02,
		k_EFriendFlagImmediate = 0x04,
		k_EFriendFlagClanMember = 0x08,
		k_EFriendFlagOnGameServer = 0x10,
		k_EFriendFlagRequestingFriendship = 0x80,
		k_EFriendFlagRequestingInfo = 0x100,
		k_EFriendFlagIgnored = 0x200,
		k_EFriendFlagIgnoredFriend = 0x400,
		k_EFriendFlagChatMember = 0x1000,
		k_EFriendFlagAll = 0xFFFF
	}

	[Flags]
	public enum EPersonaChange
	{
		k_EPersonaChangeName = 0x0001,
		k_EPersonaChangeStatus = 0x0002,
		k_EPersonaChangeComeOnline = 0x0004,
		k_EPersonaChangeGoneOffline = 0x0008,
		k_EPersonaChangeGamePlayed = 0x0010,
		k_EPersonaChangeGameServer = 0x0020,
		k_EPersonaChangeAvatar = 0x0040,
		k_EPersonaChangeJoinedSource = 0x0080,
		k_EPersonaChangeLeftSource = 0x0100,
		k_EPersonaChangeRelationshipChanged = 0x0200,
		k_EPersonaChangeNameFirstSet = 0x0400,
		k_EPersonaChangeNickname = 0x1000,
		k_EPersonaChangeRichPresence = 0x4000
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodNone = 0,
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
		k_ELeaderboardUploadScoreMethodForceUpdate = 2
	}

	public struct FriendGameInfo_t
	{
		public CGameID m_gameID;
		public uint m_unGameIP;
		public ushort m_usGamePort;
		public ushort m_usQueryPort;
		public CSteamID m_steamIDLobby;
	}

	public struct GetAuthSessionTicketResponse_t
	{
		public HAuthTicket m_hAuthTicket;
		public EResult m_eResult;
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	public struct PersonaStateChange_t
	{
		public ulong m_ulSteamID;
		public EPersonaChange m_nChangeFlags;
	}

	public struct FriendRichPresenceUpdate_t
	{
		public CSteamID m_steamIDFriend;
		public AppId_t m_nAppID;
	}

	public struct GameRichPresenceJoinRequested_t
	{
		public CSteamID m_steamIDFriend;
		public string m_rgchConnect;
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
		public CSteamID m_steamIDUser;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}
}
