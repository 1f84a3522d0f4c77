using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.Events;

public class SteamManager : SingletonBehaviour<SteamManager>
{
	public enum SteamStartupError
	{
		RestartRequired,
		InitFailed,
	}

	public class SteamFriendUserInfo
	{
		public CSteamID SteamId;
		public string Username;
		public string Nickname;
		public EPersonaState PersonaState;
		public string RichStatus;
		public string RichConnectString;
		public FriendGameInfo_t? GameInfo;
		public Texture2D AvatarImage;

		public bool IsInThisGame()
		{
			// The game id and the app id are different Steam types, so both are compared by their
			// text. No game info means not in this game.
			return GameInfo.HasValue && GameInfo.Value.m_gameID.ToString() == SteamUtils.GetAppID().ToString();
		}
	}

	[Serializable]
	public class SteamUserEvent : UnityEvent<SteamFriendUserInfo>
	{
	}

	[Serializable]
	public class SteamJoinRequestedEvent : UnityEvent<CSteamID, string>
	{
	}

	/// <summary>
	/// Static and read in Init, so SetSteamAppID has to run before the singleton initializes. Left
	/// unset, it is 0.
	/// </summary>
	private static uint steamAppId;

	public readonly UnityEvent OnFriendListUpdatedEvent = new UnityEvent();
	public readonly SteamUserEvent OnFriendUpdatedEvent = new SteamUserEvent();
	public readonly SteamUserEvent OnUserUpdatedEvent = new SteamUserEvent();
	public readonly SteamJoinRequestedEvent OnJoinRequestedEvent = new SteamJoinRequestedEvent();

	private readonly List<SteamFriendUserInfo> friendList = new List<SteamFriendUserInfo>();
	private EFriendFlags friendFlags = EFriendFlags.k_EFriendFlagImmediate;
	private Callback<PersonaStateChange_t> personaStateChange;
	private Callback<FriendRichPresenceUpdate_t> richPresenceUpdate;
	private Callback<GameRichPresenceJoinRequested_t> joinRequested;
	private Callback<GetAuthSessionTicketResponse_t> authTicketResponse;
	private HAuthTicket authTicket = HAuthTicket.Invalid;
	private byte[] authTicketData;

	public bool SteamIsInitialized { get; private set; }
	public SteamStartupError? StartupError { get; private set; }
	public string AuthTicketHex { get; private set; }
	public SteamFriendUserInfo UserData { get; private set; }

	public List<SteamFriendUserInfo> FriendList
	{
		get { return friendList; }
	}

	/// <summary>
	/// Null when there is no instance or Steam is not up. Any Steam language not listed falls back
	/// to "en".
	/// </summary>
	public static string CurrentLanguageCode
	{
		get
		{
			if (!AssertInstance() || !Instance.SteamIsInitialized)
			{
				return null;
			}
			switch (SteamApps.GetCurrentGameLanguage())
			{
				case "german": return "de";
				case "french": return "fr";
				case "spanish": return "es";
				case "italian": return "it";
				case "portuguese": return "pt";
				case "brazilian": return "pt-br";
				case "russian": return "ru";
				case "polish": return "pl";
				case "japanese": return "ja";
				case "koreana": return "ko";
				case "schinese": return "zh-cn";
				case "tchinese": return "zh-tw";
				default: return "en";
			}
		}
	}

	public static void SetSteamAppID(uint appId)
	{
		steamAppId = appId;
	}

	protected override void Init()
	{
		base.Init();
		// True means Steam is relaunching the game, so nothing else is set up and only
		// StartupError records why.
		if (SteamAPI.RestartAppIfNecessary(new AppId_t(steamAppId)))
		{
			StartupError = SteamStartupError.RestartRequired;
			return;
		}
		if (!SteamAPI.Init())
		{
			StartupError = SteamStartupError.InitFailed;
			Debug.LogError("SteamAPI.Init() failed");
			return;
		}
		// Callbacks are pumped only in Update once this is true, so none of them fires while Init
		// is still running.
		SteamIsInitialized = true;
		personaStateChange = Callback<PersonaStateChange_t>.Create(OnPersonaStateChange);
		richPresenceUpdate = Callback<FriendRichPresenceUpdate_t>.Create(OnRichPresenceUpdate);
		joinRequested = Callback<GameRichPresenceJoinRequested_t>.Create(OnGameJoinRequested);
		authTicketResponse = Callback<GetAuthSessionTicketResponse_t>.Create(OnAuthTicketResponse);
		UserData = new SteamFriendUserInfo
		{
			SteamId = SteamUser.GetSteamID(),
			Username = SteamFriends.GetPersonaName(),
			PersonaState = SteamFriends.GetPersonaState()
		};
		// A 1024-byte buffer, trimmed to the length Steam reports; a 240-byte ticket leaves a
		// 240-byte array.
		authTicketData = new byte[1024];
		uint ticketLength;
		authTicket = SteamUser.GetAuthSessionTicket(authTicketData, authTicketData.Length, out ticketLength);
		Array.Resize(ref authTicketData, (int)ticketLength);
		RefreshFriendsList(friendFlags);
	}

	private void Update()
	{
		if (SteamIsInitialized)
		{
			SteamAPI.RunCallbacks();
		}
	}

	/// <summary>
	/// The ticket is cancelled before Shutdown, while Steam calls still work. After Shutdown none
	/// are made.
	/// </summary>
	private void OnApplicationQuit()
	{
		if (!SteamIsInitialized)
		{
			return;
		}
		if (authTicket != HAuthTicket.Invalid)
		{
			SteamUser.CancelAuthTicket(authTicket);
		}
		SteamAPI.Shutdown();
		SteamIsInitialized = false;
	}

	private void OnAuthTicketResponse(GetAuthSessionTicketResponse_t response)
	{
		// Responses for any other ticket, and failed results, are ignored, so AuthTicketHex stays
		// null until this ticket is confirmed.
		if (response.m_hAuthTicket == authTicket && response.m_eResult == EResult.k_EResultOK && authTicketData != null)
		{
			// Hex without dashes: the bytes 0x0A 0xFF become "0AFF".
			AuthTicketHex = BitConverter.ToString(authTicketData).Replace("-", string.Empty);
		}
	}

	/// <summary>
	/// The list is cleared even when Steam is down, so listeners always get the event, with an
	/// empty list in that case.
	/// </summary>
	public void RefreshFriendsList(EFriendFlags flags)
	{
		friendFlags = flags;
		friendList.Clear();
		if (SteamIsInitialized)
		{
			int count = SteamFriends.GetFriendCount(flags);
			for (int i = 0; i < count; i++)
			{
				friendList.Add(ReadFriend(SteamFriends.GetFriendByIndex(i, flags)));
			}
		}
		OnFriendListUpdatedEvent.Invoke();
	}

	public void SetFriendsJoinableData(string status, string connect)
	{
		if (!SteamIsInitialized)
		{
			return;
		}
		// These are the same keys ReadFriend reads back, so a friend's RichConnectString is
		// whatever they set as "connect".
		SteamFriends.SetRichPresence("status", status);
		SteamFriends.SetRichPresence("connect", connect);
	}

	public void ClearFriendsJoinableData()
	{
		if (SteamIsInitialized)
		{
			SteamFriends.ClearRichPresence();
		}
	}

	private SteamFriendUserInfo ReadFriend(CSteamID id)
	{
		SteamFriendUserInfo info = new SteamFriendUserInfo
		{
			SteamId = id,
			Username = SteamFriends.GetFriendPersonaName(id),
			PersonaState = SteamFriends.GetFriendPersonaState(id),
			RichStatus = SteamFriends.GetFriendRichPresence(id, "status"),
			RichConnectString = SteamFriends.GetFriendRichPresence(id, "connect")
		};
		FriendGameInfo_t game;
		if (SteamFriends.GetFriendGamePlayed(id, out game))
		{
			info.GameInfo = game;
		}
		return info;
	}

	private void UpdateFriend(CSteamID id)
	{
		// The local user is refreshed in UserData and reported on its own event. Ids not in
		// friendList are read but then dropped.
		if (UserData != null && id == UserData.SteamId)
		{
			UserData.Username = SteamFriends.GetPersonaName();
			UserData.PersonaState = SteamFriends.GetPersonaState();
			OnUserUpdatedEvent.Invoke(UserData);
			return;
		}
		SteamFriendUserInfo info = ReadFriend(id);
		int index = friendList.FindIndex(f => f.SteamId == id);
		if (index < 0)
		{
			return;
		}
		friendList[index] = info;
		OnFriendUpdatedEvent.Invoke(info);
	}

	private void OnPersonaStateChange(PersonaStateChange_t change)
	{
		UpdateFriend(new CSteamID(change.m_ulSteamID));
	}

	private void OnRichPresenceUpdate(FriendRichPresenceUpdate_t update)
	{
		UpdateFriend(update.m_steamIDFriend);
	}

	private void OnGameJoinRequested(GameRichPresenceJoinRequested_t request)
	{
		OnJoinRequestedEvent.Invoke(request.m_steamIDFriend, request.m_rgchConnect);
	}
}
