// Stand-in for Steamworks.NET's interface classes (SteamAPI, SteamUser, SteamFriends, SteamUserStats, SteamApps, SteamUtils): a running Steam client for one user set by settings.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Steamworks
{
	// The stand-in client's state. Settings (environment variables, read by SteamAPI.Init):
	//   STEAM_USER_ID   the user's 64-bit Steam id (default 76561190000000001)
	//   STEAM_USER_NAME the user's persona name (default "Player")
	//   STEAM_FRIENDS   "id:name;id:name" immediate friends, all online (default none); "id:name:status:connect" is a friend
	//                   playing this game with that rich presence ("status" text, "connect" string)
	//   STEAM_LANGUAGE  SteamApps.GetCurrentGameLanguage() (default "english")
	// An auth session ticket is the UTF-8 of "<steamid>:<user name>:<nonce>" (nonce: 16 random hex digits).
	internal static class SteamClientState
	{
		public class Friend
		{
			public CSteamID Id;
			public string Name;
			public readonly Dictionary<string, string> RichPresence = new Dictionary<string, string>();
		}

		public static bool Initialized;
		public static CSteamID UserId;
		public static string UserName;
		public static string Language;
		public static AppId_t AppId = AppId_t.Invalid;
		public static readonly List<Friend> Friends = new List<Friend>();
		public static readonly Dictionary<string, string> RichPresence = new Dictionary<string, string>();
		public static readonly Dictionary<string, object> Stats = new Dictionary<string, object>();
		public static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();
		public static readonly Dictionary<uint, byte[]> Tickets = new Dictionary<uint, byte[]>();
		public static readonly List<string> LeaderboardNames = new List<string>();
		public static readonly Dictionary<ulong, int> LeaderboardScores = new Dictionary<ulong, int>();
		public static uint NextTicket;

		static SteamClientState() { Load(); }

		public static void Load()
		{
			ulong id;
			if (!ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out id)) id = 76561190000000001ul;
			UserId = new CSteamID(id);
			UserName = Setting("STEAM_USER_NAME", "Player");
			Language = Setting("STEAM_LANGUAGE", "english");
			Friends.Clear();
			string friends = Environment.GetEnvironmentVariable("STEAM_FRIENDS");
			if (!string.IsNullOrEmpty(friends))
			{
				foreach (string entry in friends.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] parts = entry.Split(new[] { ':' }, 4);
					ulong fid;
					if (parts.Length < 2 || !ulong.TryParse(parts[0].Trim(), out fid)) continue;
					Friend friend = new Friend { Id = new CSteamID(fid), Name = parts[1] };
					if (parts.Length == 4)
					{
						friend.RichPresence["status"] = parts[2];
						friend.RichPresence["connect"] = parts[3];
					}
					Friends.Add(friend);
				}
			}
		}

		public static Friend FindFriend(CSteamID id)
		{
			return Friends.Find(f => f.Id == id);
		}

		static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
	}

	public static class SteamAPI
	{
		public static bool Init()
		{
			SteamClientState.Load();
			SteamClientState.Initialized = true;
			return true;
		}

		public static void Shutdown()
		{
			SteamClientState.Initialized = false;
			CallbackDispatcher.Clear();
		}

		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			SteamClientState.AppId = unOwnAppID;
			return false;
		}

		public static bool IsSteamRunning() { return true; }

		public static void RunCallbacks() { CallbackDispatcher.Run(); }
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return SteamClientState.UserId; }

		public static bool BLoggedOn() { return SteamClientState.Initialized; }

		public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
		{
			byte[] nonce = new byte[8];
			RandomNumberGenerator.Fill(nonce);
			byte[] ticket = Encoding.UTF8.GetBytes(SteamClientState.UserId.m_SteamID + ":" + SteamClientState.UserName + ":" + Convert.ToHexString(nonce).ToLowerInvariant());
			if (pTicket == null || ticket.Length > Math.Min(cbMaxTicket, pTicket.Length))
			{
				pcbTicket = 0;
				return HAuthTicket.Invalid;
			}
			Buffer.BlockCopy(ticket, 0, pTicket, 0, ticket.Length);
			pcbTicket = (uint)ticket.Length;
			HAuthTicket handle = new HAuthTicket(++SteamClientState.NextTicket);
			SteamClientState.Tickets[handle.m_HAuthTicket] = ticket;
			CallbackDispatcher.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = handle, m_eResult = EResult.k_EResultOK });
			return handle;
		}

		public static void CancelAuthTicket(HAuthTicket hAuthTicket)
		{
			SteamClientState.Tickets.Remove(hAuthTicket.m_HAuthTicket);
		}
	}

	public static class SteamFriends
	{
		public static string GetPersonaName() { return SteamClientState.UserName; }

		public static EPersonaState GetPersonaState() { return EPersonaState.k_EPersonaStateOnline; }

		public static int GetFriendCount(EFriendFlags iFriendFlags)
		{
			return (iFriendFlags & EFriendFlags.k_EFriendFlagImmediate) != 0 ? SteamClientState.Friends.Count : 0;
		}

		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
		{
			if ((iFriendFlags & EFriendFlags.k_EFriendFlagImmediate) == 0 || iFriend < 0 || iFriend >= SteamClientState.Friends.Count) return CSteamID.Nil;
			return SteamClientState.Friends[iFriend].Id;
		}

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			if (steamIDFriend == SteamClientState.UserId) return SteamClientState.UserName;
			SteamClientState.Friend f = SteamClientState.FindFriend(steamIDFriend);
			return f != null ? f.Name : "[unknown]";
		}

		public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend)
		{
			return steamIDFriend == SteamClientState.UserId || SteamClientState.FindFriend(steamIDFriend) != null ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
		}

		public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
		{
			pFriendGameInfo = new FriendGameInfo_t();
			SteamClientState.Friend f = SteamClientState.FindFriend(steamIDFriend);
			if ((steamIDFriend != SteamClientState.UserId && (f == null || f.RichPresence.Count == 0)) || !SteamClientState.Initialized) return false;
			pFriendGameInfo.m_gameID = new CGameID(SteamClientState.AppId);
			return true;
		}

		public static string GetFriendRichPresence(CSteamID steamIDFriend, string pchKey)
		{
			string v;
			if (steamIDFriend == SteamClientState.UserId && pchKey != null && SteamClientState.RichPresence.TryGetValue(pchKey, out v)) return v;
			SteamClientState.Friend f = SteamClientState.FindFriend(steamIDFriend);
			if (f != null && pchKey != null && f.RichPresence.TryGetValue(pchKey, out v)) return v;
			return string.Empty;
		}

		public static bool SetRichPresence(string pchKey, string pchValue)
		{
			if (string.IsNullOrEmpty(pchKey)) return false;
			if (string.IsNullOrEmpty(pchValue)) SteamClientState.RichPresence.Remove(pchKey);
			else SteamClientState.RichPresence[pchKey] = pchValue;
			return true;
		}

		public static void ClearRichPresence() { SteamClientState.RichPresence.Clear(); }

		// There is no overlay: these open nothing and post nothing.
		public static void ActivateGameOverlay(string pchDialog) { }
		public static void ActivateGameOverlayToUser(string pchDialog, CSteamID steamID) { }
		public static void ActivateGameOverlayToWebPage(string pchURL) { }
		public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby) { }
	}

	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			if (!SteamClientState.Initialized) return false;
			CallbackDispatcher.Post(new UserStatsReceived_t { m_nGameID = SteamClientState.AppId.m_AppId, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamClientState.UserId });
			return true;
		}

		// Every stat name counts as defined (0 until set); a stat is an int or a float by its first SetStat.
		public static bool GetStat(string pchName, out int pData)
		{
			object v;
			pData = 0;
			if (pchName == null) return false;
			if (!SteamClientState.Stats.TryGetValue(pchName, out v)) return true;
			if (!(v is int)) return false;
			pData = (int)v;
			return true;
		}

		public static bool GetStat(string pchName, out float pData)
		{
			object v;
			pData = 0f;
			if (pchName == null) return false;
			if (!SteamClientState.Stats.TryGetValue(pchName, out v)) return true;
			if (!(v is float)) return false;
			pData = (float)v;
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			object v;
			if (pchName == null || (SteamClientState.Stats.TryGetValue(pchName, out v) && !(v is int))) return false;
			SteamClientState.Stats[pchName] = nData;
			return true;
		}

		public static bool SetStat(string pchName, float fData)
		{
			object v;
			if (pchName == null || (SteamClientState.Stats.TryGetValue(pchName, out v) && !(v is float))) return false;
			SteamClientState.Stats[pchName] = fData;
			return true;
		}

		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out int pData)
		{
			pData = 0;
			return steamIDUser == SteamClientState.UserId && GetStat(pchName, out pData);
		}

		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out float pData)
		{
			pData = 0f;
			return steamIDUser == SteamClientState.UserId && GetStat(pchName, out pData);
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = pchName != null && SteamClientState.Achievements.ContainsKey(pchName) && SteamClientState.Achievements[pchName];
			return pchName != null;
		}

		public static bool SetAchievement(string pchName)
		{
			if (pchName == null) return false;
			SteamClientState.Achievements[pchName] = true;
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			if (pchName == null) return false;
			SteamClientState.Achievements[pchName] = false;
			return true;
		}

		public static bool StoreStats()
		{
			if (!SteamClientState.Initialized) return false;
			CallbackDispatcher.Post(new UserStatsStored_t { m_nGameID = SteamClientState.AppId.m_AppId, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			SteamClientState.Stats.Clear();
			if (bAchievementsToo) SteamClientState.Achievements.Clear();
			return true;
		}

		// Every leaderboard name exists (it is made on first use), each holding this user's score only.
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			if (string.IsNullOrEmpty(pchLeaderboardName)) return CallbackDispatcher.PostCallResult(new LeaderboardFindResult_t());
			int i = SteamClientState.LeaderboardNames.IndexOf(pchLeaderboardName);
			if (i < 0) { SteamClientState.LeaderboardNames.Add(pchLeaderboardName); i = SteamClientState.LeaderboardNames.Count - 1; }
			return CallbackDispatcher.PostCallResult(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			ulong board = hSteamLeaderboard.m_SteamLeaderboard;
			if (board == 0 || board > (ulong)SteamClientState.LeaderboardNames.Count)
				return CallbackDispatcher.PostCallResult(new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore });
			int old;
			bool had = SteamClientState.LeaderboardScores.TryGetValue(board, out old);
			bool change = !had || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate || (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest && nScore > old);
			if (change) SteamClientState.LeaderboardScores[board] = nScore;
			return CallbackDispatcher.PostCallResult(new LeaderboardScoreUploaded_t
			{
				m_bSuccess = 1,
				m_hSteamLeaderboard = hSteamLeaderboard,
				m_nScore = nScore,
				m_bScoreChanged = (byte)(change && (!had || old != nScore) ? 1 : 0),
				m_nGlobalRankNew = 1,
				m_nGlobalRankPrevious = had ? 1 : 0
			});
		}
	}

	public static class SteamApps
	{
		public static string GetCurrentGameLanguage() { return SteamClientState.Language ?? "english"; }

		public static bool BIsSubscribed() { return SteamClientState.Initialized; }
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID() { return SteamClientState.AppId; }

		public static bool IsOverlayEnabled() { return false; }

		public static uint GetServerRealTime() { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	}
}
