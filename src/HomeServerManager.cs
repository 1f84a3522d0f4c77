/*
 * Connects the client to a home server and relays what that server sends to the rest of the game.
 * FindAndConnect asks a REST endpoint for the server address, stores the caller's success,
 * progress and failure callbacks in static fields, and starts the connection. The client's
 * Connected, Authenticated and Disconnected events then move that handshake forward and clear the
 * callbacks. Incoming events update shared profile, friends list and party state and raise
 * signals. Operation responses go to at most one waiting handler per OpCode, or to a per-id
 * command callback. Update, hooked up in PostConstruct, pumps the client and sends an activity
 * check at most once every 15 seconds when input is seen.
 */
using Twitch.Client.Shared.Signals;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.Client.Shared.Model;
using Twitch.Client.Signals.PresenceBar;
using Twitch.DataContracts;
using Twitch.Client.Shared.Model.Popup;
using static TwitchClient;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public partial class HomeServerManager
{
	/// <summary>
	/// Set by the constructor, so it refers to the most recently constructed manager.
	/// </summary>
	public static HomeServerManager Instance;

	#region Services

	/// <summary>
	/// The injected properties are filled in after the constructor runs, so the constructor only
	/// wires up client events; PostConstruct is the first place these signals are used.
	/// </summary>
	[Inject]
	public GameStateModel GameStateModel { get; set; }

	[Inject]
	public ProfileUpdatedSignal ProfileUpdatedSignal { get; set; }

	[Inject]
	public IncomingMessageSignal IncomingMessageSignal { get; set; }

	[Inject]
	public UpdateFriendsListSignal UpdateFriendsListSignal { get; set; }

	[Inject]
	public PopupSignal PopupSignal { get; set; }

	/// <summary>
	/// Update is attached to this signal in PostConstruct and counts down with Time.deltaTime, so
	/// it expects to be dispatched once per frame.
	/// </summary>
	[Inject]
	public OnUpdateSignal OnUpdateSignal { get; set; }

	[Inject]
	public ShowAlertMessageSignal ShowAlertMessageSignal { get; set; }

	[Inject]
	public GoToGameStateSignal GoToGameStateSignal { get; set; }

	[Inject]
	public ContactHomeServerSignal ContactHomeServerSignal { get; set; }

	[Inject]
	public SendCommandSignal SendCommandSignal { get; set; }

	[Inject]
	public JoinFriendGameSignal JoinFriendGameSignal { get; set; }

	[Inject]
	public SpectateSignal SpectateSignal { get; set; }

	#endregion

	#region Events

	/// <summary>
	/// Raised after the built-in handling in Client_EventReceived, so subscribers see profile,
	/// friends and party state already updated.
	/// </summary>
	public event Action<EventCode, ExitGames.Client.Photon.EventData> EventReceived;
	/// <summary>
	/// Raised last, after the built-in handling and after any waiting one-shot handler has run and
	/// been removed.
	/// </summary>
	public event Action<OpCode, ReturnCode, ExitGames.Client.Photon.OperationResponse> OperationResponseReceived;

	#endregion

	#region Members

	/// <summary>
	/// Reset to null before each parse in FindAndConnect, so a response that fails to parse does
	/// not leave the previous server's data in place.
	/// </summary>
	public static CheckRegionCommand.Server BasicServerData { get; private set; }
	public static string HomeServerIP { get; private set; }
	public static HomeServerClient Client { get; private set; }
	public static bool IsConnected { get { return Client == null ? false : Client.IsAuthenticated; } }
	/// <summary>
	/// Stamped with UTC time every time authentication completes, so it reflects the latest login.
	/// </summary>
	public static DateTime? LoginTime { get; private set; }
	/// <summary>
	/// Null when not in a party. It is set by PartyJoin and cleared by PartyLeave, and the member
	/// and leader event handlers expect it to be set.
	/// </summary>
	public Twitch.DataContracts.HomeServer.Party Party;
	/// <summary>
	/// Holds the party id of the latest PartyInvite; a newer invite overwrites it, and
	/// PartyInviteExpire or PartyJoin clears it.
	/// </summary>
	private Guid? partyInvite;

	public bool InParty { get { return Party != null; } }
	public bool HasPartyInvite { get { return partyInvite.HasValue; } }

	/// <summary>
	/// These three callbacks exist only for one connection attempt; Client_Authenticated or
	/// Client_Disconnected clears all of them, so each attempt reports success or failure once.
	/// </summary>
	private static Action connectSuccessCallback;
	private static Action<string> connectProgressCallback;
	private static Action<string> connectFailureCallback;
	/// <summary>
	/// Set by Logout and reset by Client_Disconnected, which then goes back to the login state
	/// instead of showing an error.
	/// </summary>
	private static bool intentionalDisconnect = false;
	/// <summary>
	/// Set on quit and never reset, so every later disconnect skips navigation and popups.
	/// </summary>
	private static bool appIsShuttingDown = false;
	/// <summary>
	/// Filled by a PreDisconnect event or DisconnectWithReason and read when an unintended
	/// disconnect is reported; it is not reset afterwards.
	/// </summary>
	private static DisconnectReasonCode disconnectReasonCode;
	private static string disconnectReasonExtraInfo = string.Empty;
	/// <summary>
	/// Countdown in seconds until the next activity check may be sent; FindAndConnect and each sent
	/// check set it to 15.
	/// </summary>
	private static float secondsUntilAFKChecksNeeded;
	private static Vector3 lastFrameMousePosition;
	/// <summary>
	/// One pending one-shot handler per OpCode; a second CallOpRequest for the same code is refused
	/// while one is waiting.
	/// </summary>
	private static Dictionary<OpCode, Action<ReturnCode, ExitGames.Client.Photon.OperationResponse>> waitingOpResponseHandlers = new Dictionary<OpCode, Action<ReturnCode, ExitGames.Client.Photon.OperationResponse>>();
	/// <summary>
	/// Ids start at 0 and increase by one per SendCommand, pairing each request with its entry in
	/// commandCallbacks.
	/// </summary>
	private int nextCommandId;
	private Dictionary<int, Action<bool>> commandCallbacks = new Dictionary<int, Action<bool>>();

	#endregion

	public HomeServerManager()
	{
		Instance = this;
		// Creates a fresh client and replaces the static Client, so static state such as
		// IsConnected follows the newest manager.
		Client = new HomeServerClient();

		Client.Connected += Client_Connected;
		Client.Authenticated += Client_Authenticated;
		Client.Disconnected += Client_Disconnected;
		Client.EventReceived += Client_EventReceived;
		Client.OperationResponseReceived += Client_OperationResponseReceived;
	}

	[PostConstruct]
	public void PostConstruct()
	{
		// From here on each dispatch of OnUpdateSignal pumps the client and runs the activity
		// check.
		OnUpdateSignal.AddListener(Update);
	}

	/// <summary>
	/// Take the rich presence connect string given by Steam for joining a friend (or that we generated in the 
	/// FriendsListProfileView for spectating a friend), parse the parts of it we need, and then start the process 
	/// of joining the friend's game/spectating them
	/// </summary>
	public void JoinFriendViaRichPresenceConnectString(string connectString)
	{
		string gameServerIPAndPort;
		Guid locationId, friendId;
		// If the connect string cannot be parsed, nothing is dispatched and the call does nothing.
		if (GetParamsFromJoinFriendRichPresenceConnectString(connectString, out gameServerIPAndPort, out friendId, out locationId))
		{
			var signal = new JoinFriendSignalStruct(friendId, gameServerIPAndPort, locationId);
			// Holding F3 at the moment of joining turns the join into spectating, using the same
			// signal data.
			if (Input.GetKey(KeyCode.F3))
			{
				Debug.LogFormat("Joining friend as spectator");
				SpectateSignal.Dispatch(signal);
			}
			else
			{
				JoinFriendGameSignal.Dispatch(signal);
			}
		}
	}

	public void FindAndConnect(Action onSuccessCallback, Action<string> progressCallback, Action<string> onFailureCallback)
	{
		// Restarts the countdown so the first activity check comes after 15 seconds of
		// authenticated time.
		secondsUntilAFKChecksNeeded = 15;

		if (progressCallback != null) progressCallback(LocDataManager.GetString(LocStrings.ConnectingToQuickstart));

		// The endpoint path carries the credentials token directly.
		var url = WebProxy.MainRESTUri + "system/" + CredentialsManager.Token;

		// Region 1 is the default and adds no region parameter. For example, region 3 gives
		// ".../system/<token>?region=3&v=2", while the default gives ".../system/<token>?v=2".
		var preferedRegion = ClientPrefs.GetInt("QuickStart.PreferedRegion", 1);
		if (preferedRegion != 1)
			url += "?region=" + preferedRegion;
		url += (url.Contains("?") ? "&" : "?") + "v=2";

		// Runs when the request finishes, so every result reaches the caller only through the
		// callbacks.
		WebProxy.GetAsync(url, (www) =>
		{
			HttpStatusCode statusCode = WWWUtilities.GetStatusCode(www);
			// Any status other than exactly 200 counts as failure, including other 2xx codes.
			if ((int)statusCode != 200)
			{
				Debug.LogError("Failed to find home server: " + WWWUtilities.GetWWWDetails(www));
				if (www.error != null)
					Debug.LogError("www.error: " + www.error);
				string failureReason = LocDataManager.GetString(LocStrings.QuickStartServiceError);
				// A 503 shows only the service-error text; any other status gets its code
				// appended, so a 500 gives "<service error> - 500".
				if ((int)statusCode != 503)
					failureReason += " - " + (int)statusCode;
				// The failure callback is invoked without a null check, so callers must pass one.
				onFailureCallback(failureReason);
				return;
			}

			string searchResponse = Encoding.UTF8.GetString(www.bytes);
			if (string.IsNullOrEmpty(searchResponse))
			{
				Debug.LogError("Failed to find home server: response is empty");
				onFailureCallback(LocDataManager.GetString(LocStrings.QuickStartResponseEmpty));
				return;
			}
			Debug.Log("Home Server returned data: " + searchResponse);

			BasicServerData = null;
			// Parse exceptions are swallowed on purpose; the null check below reports both a throw
			// and a null result the same way.
			try
			{
				BasicServerData = Twitch.JSONUtility.ToObject<CheckRegionCommand.Server>(searchResponse);
			}
			catch (Exception)
			{
				// Do nothing. We catch this below and handle it
			}
			if (BasicServerData == null)
			{
				Debug.LogError(string.Format("Unable to parse server region settings: {0}", searchResponse));
				onFailureCallback(LocDataManager.FormatString(LocStrings.ErrorWithCode, "HSM_FAC"));
				return;
			}
			HomeServerIP = BasicServerData.PublicIP;
			// The callbacks are stored only after the lookup succeeds; earlier failures call
			// onFailureCallback directly and leave these fields alone.
			connectSuccessCallback = onSuccessCallback;
			connectProgressCallback = progressCallback;
			connectFailureCallback = onFailureCallback;
			if (connectProgressCallback != null) connectProgressCallback(LocDataManager.GetString(LocStrings.ConnectingToHomeServer));
			// The handshake continues in Client_Connected, then in Client_Authenticated or
			// Client_Disconnected.
			Client.Connect(HomeServerIP);
		});
	}

	private void Update()
	{
		if (Client == null)
			return;

		// Pumps the client every frame, which is where its connection, auth and message events get
		// raised.
		Client.Update();
		// The activity check and mouse tracking run only while authenticated, so the first check
		// after login compares against the position from before the gap.
		if (Client.IsConnected && Client.IsAuthenticated)
		{
			secondsUntilAFKChecksNeeded -= Time.deltaTime;
			if (secondsUntilAFKChecksNeeded <= 0)
			{
				// Clamping at 0 keeps the countdown from drifting negative while it waits each
				// frame for input.
				secondsUntilAFKChecksNeeded = 0;
				if (GameStateModel.ApplicationHasFocus)
				{
					// With focus but no key or mouse movement, nothing is sent and the check is
					// retried on the next frame, so idle time sends no checks.
					if (Input.anyKey || Input.anyKeyDown || Input.mousePosition != lastFrameMousePosition)
					{
						Client.SendOpRequest(OpCode.AFKCheck, true);

						// Wait 15 seconds to do it again to avoid spamming
						secondsUntilAFKChecksNeeded = 15;
					}
				}
			}

			// Recorded at the end of the frame so the next frame can detect mouse movement.
			lastFrameMousePosition = Input.mousePosition;
		}
	}

	/// <summary>
	/// Second step of the handshake: once the transport is connected, authenticate with the same
	/// token used for the server lookup.
	/// </summary>
	private static void Client_Connected()
	{
		Debug.Log("HomeServerClient - Authenticating...");
		if (connectProgressCallback != null) connectProgressCallback(LocDataManager.GetString(LocStrings.AuthenticatingWithHomeServer));
		Client.Authenticate(CredentialsManager.Token);
	}

	/// <summary>
	/// Final step of a successful handshake: it reports success once, then drops all three
	/// callbacks so a later disconnect does not also report a connection failure.
	/// </summary>
	private static void Client_Authenticated()
	{
		Debug.Log("HomeServerClient - Authenticated");

		LoginTime = DateTime.UtcNow;

		if (connectSuccessCallback != null) connectSuccessCallback();
		connectSuccessCallback = null;
		connectProgressCallback = null;
		connectFailureCallback = null;
	}

	/// <summary>
	/// Stores the reason before disconnecting so Client_Disconnected can show it.
	/// intentionalDisconnect is not set, so the disconnect goes down the error-dialog path.
	/// </summary>
	public void DisconnectWithReason(DisconnectReasonCode code, string extraInfo)
	{
		disconnectReasonCode = code;
		disconnectReasonExtraInfo = extraInfo;
		Client.Disconnect();
	}

	private void Client_Disconnected()
	{
		// Only a disconnect during a connection attempt still has a failure callback; after
		// authentication the callbacks are already null.
		if (connectFailureCallback != null) connectFailureCallback("Failed to establish home server connection");
		connectSuccessCallback = null;
		connectProgressCallback = null;
		connectFailureCallback = null;

		// During shutdown the callbacks are cleared but no state change or dialog is started.
		if (appIsShuttingDown)
			return;

		// A Logout-driven disconnect consumes the flag and returns to the login state without an
		// error.
		if (intentionalDisconnect)
		{
			intentionalDisconnect = false;
			GoToGameStateSignal.Dispatch(new GameStateLoginData());
		}
		else
		{
			// Disconnected unintentionally
			UnityEngine.Debug.LogErrorFormat("Home server disconnected: {0} {1}", disconnectReasonCode, disconnectReasonExtraInfo);

			// MaxQueueSizeExceeded quits the application instead of showing a dialog.
			if (disconnectReasonCode == DisconnectReasonCode.MaxQueueSizeExceeded)
			{
				Application.Quit();
			}
			else
			{
				// Shows the reason text, forced over any existing popup, and moves to the
				// GameStateSteamLoginData state when dismissed.
				PopupSignal.Dispatch(new ErrorDialogData
				{
					TitleText = LocDataManager.GetString(LocStrings.Disconnected),
					BodyText = LocDataManager.GetDisconnectMessage(disconnectReasonCode, disconnectReasonExtraInfo),
					OkButtonText = LocDataManager.GetString(LocStrings.OK),
					Callback = dismissedType =>
					{
						GoToGameStateSignal.Dispatch(new GameStateSteamLoginData());
					},
					ForceOverrideExisting = true
				}, true);
			}
		}
	}

	private void Client_EventReceived(EventCode eventCode, ExitGames.Client.Photon.EventData eventData)
	{
		Debug.Log("HomeServerClient - Event[" + eventCode + "]");

		switch (eventCode)
		{
			// Replaces the whole profile, refreshes admin availability when that canvas exists and
			// input settings, and dispatches true to mark a full reload.
			case EventCode.FullProfile:
				FullProfileEvent fullProfile = CompactDataContract.FromParams<FullProfileEvent>(eventData.Parameters);
				Debug.Log("HomeServerClient - Got Full Profile Event: " + fullProfile.Profile.AccountName);
				if (connectProgressCallback != null) connectProgressCallback(LocDataManager.GetString(LocStrings.LoadingProfile));
				ProfileManager.Profile = fullProfile.Profile;
				ProfileManager.IsAdmin = fullProfile.IsAdmin;
				if (SingletonBehaviour<InGameAdminCanvas>.Instance != null)
					SingletonBehaviour<InGameAdminCanvas>.Instance.CheckAvailability();
				InputManager.UpdateFromProfile();
				ProfileUpdatedSignal.Dispatch(true);
				break;
			// Applies the change set in place to the current profile and dispatches false to mark
			// a partial update.
			case EventCode.ProfileChange:
				ProfileChangeEvent profileChangeEvent = CompactDataContract.FromParams<ProfileChangeEvent>(eventData.Parameters);
				profileChangeEvent.ProfileChangeSet.ApplyToProfile(ProfileManager.Profile);
				ProfileUpdatedSignal.Dispatch(false);
				break;
			// Only records the reason; the disconnect itself arrives later in Client_Disconnected,
			// which reads it.
			case EventCode.PreDisconnect:
				PreDisconnectEvent preDisconnectEvent = DataContract.FromParams<PreDisconnectEvent>(eventData.Parameters);
				disconnectReasonCode = preDisconnectEvent.Reason;
				disconnectReasonExtraInfo = preDisconnectEvent.ExtraInfo;
				break;
			case EventCode.Chat:
				ChatMessage chat = DataContract.FromParams<ChatMessage>(eventData.Parameters);
				ProcessChatMessage(chat);
				break;
			case EventCode.LocChat:
				LocMessage lChat = CompactDataContract.FromParams<LocMessage>(eventData.Parameters);
				ProcessLocMessage(lChat);
				break;
			// The message starts with the earned prefix and appends a bracketed part for each
			// positive amount. Credits 50, Coins 0 and GXP 10 gives "<prefix>[50 <Credits>] [10
			// <GXP>] ". Null loot leaves only the prefix.
			case EventCode.LootNotification:
				var localLootEvent = CompactDataContract.FromParams<LootNotificationEvent>(eventData.Parameters);
				var localMessage = LocDataManager.GetString(LocStrings.YouEarned);
				if (localLootEvent.Loot != null)
				{
					if (localLootEvent.Loot.Credits > 0)
						localMessage = localMessage + string.Format("[{0} {1}] ", localLootEvent.Loot.Credits.ToString(), LocDataManager.GetString(LocStrings.Credits));
					if (localLootEvent.Loot.Coins > 0)
						localMessage = localMessage + string.Format("[{0} {1}] ", localLootEvent.Loot.Coins.ToString(), LocDataManager.GetString(LocStrings.COINS));
					if(localLootEvent.Loot.GXP > 0)
						localMessage = localMessage + string.Format("[{0} {1}] ", localLootEvent.Loot.GXP.ToString(), LocDataManager.GetString(LocStrings.GXP));
				}
				IncomingMessageSignal.Dispatch(ChatMessageChannel.Command, localMessage, null);
				break;
			// Same building steps as the local loot message, but with the party prefix and the
			// party broadcast channel.
			case EventCode.LootNotificationParty:
				var remoteLootEvent = CompactDataContract.FromParams<LootNotificationEvent>(eventData.Parameters);
				var remoteMessage = LocDataManager.GetString(LocStrings.YourPartyMemberEarned);
				if (remoteLootEvent.Loot != null)
				{
					if (remoteLootEvent.Loot.Credits > 0)
						remoteMessage = remoteMessage + string.Format("[{0} {1}] ", remoteLootEvent.Loot.Credits.ToString(), LocDataManager.GetString(LocStrings.Credits));
					if (remoteLootEvent.Loot.Coins > 0)
						remoteMessage = remoteMessage + string.Format("[{0} {1}] ", remoteLootEvent.Loot.Coins.ToString(), LocDataManager.GetString(LocStrings.COINS));
					if (remoteLootEvent.Loot.GXP > 0)
						remoteMessage = remoteMessage + string.Format("[{0} {1}] ", remoteLootEvent.Loot.GXP.ToString(), LocDataManager.GetString(LocStrings.GXP));
				}
				IncomingMessageSignal.Dispatch(ChatMessageChannel.PartyBroadcastInfo, remoteMessage, null);
				break;

			// Friends List
			case EventCode.FriendsListFull:
				var friendsListEvent = CompactDataContract.FromParams<FullFriendsListEvent>(eventData.Parameters);
				ProfileManager.FriendsList = friendsListEvent.FriendsList;
				UpdateFriendsListSignal.Dispatch();
				break;

			// Carries no data; listeners only re-read the existing list.
			case EventCode.FriendsListUpdate:
				UpdateFriendsListSignal.Dispatch();
				break;

			case EventCode.FriendsListUpdateFriend:
				FriendsListUpdateFriendEvent updateFriendEvent = CompactDataContract.FromParams<FriendsListUpdateFriendEvent>(eventData.Parameters);
				// Only friends already in the list are updated; an unknown id is logged and no
				// signal is dispatched.
				if (ProfileManager.FriendsList.Friends.ContainsKey(updateFriendEvent.Friend.Id))
				{
					ProfileManager.FriendsList.Friends[updateFriendEvent.Friend.Id] = updateFriendEvent.Friend;
					UpdateFriendsListSignal.Dispatch();
				}
				else
				{
					Debug.LogWarning("Got update event for friend but unable to find in friends list (" +
													 updateFriendEvent.Friend.Name + ", " + updateFriendEvent.Friend.Id + ")");
				}
				break;

			case EventCode.FriendsListRemoveFriend:
				FriendsListRemoveFriendEvent removeFriendEvent = DataContract.FromParams<FriendsListRemoveFriendEvent>(eventData.Parameters);
				// Removing an id that is not present does nothing, and the signal is still
				// dispatched.
				ProfileManager.FriendsList.Friends.Remove(removeFriendEvent.Id);
				UpdateFriendsListSignal.Dispatch();
				break;

			// Parties
			case EventCode.PartyInvite:
				PartyInviteEvent partyInviteEvent = DataContract.FromParams<PartyInviteEvent>(eventData.Parameters);
				partyInvite = partyInviteEvent.PartyId;
				WriteSystemMessage(LocStrings.YourPartyWasInvited, partyInviteEvent.InvitorName);
				break;

			case EventCode.PartyInviteExpire:
				partyInvite = null;
				WriteSystemMessage(LocStrings.YourPartyInviteExpired);
				break;

			case EventCode.PartyJoin:
				PartyJoinEvent partyJoinEvent = CompactDataContract.FromParams<PartyJoinEvent>(eventData.Parameters);
				partyInvite = null;
				// Joining a party also clears any pending invite, since it has been used.
				Party = partyJoinEvent.Party;
				WriteSystemMessage(LocStrings.YouJoinedAParty);
				break;

			case EventCode.PartyLeave:
				PartyLeaveEvent partyLeaveEvent = DataContract.FromParams<PartyLeaveEvent>(eventData.Parameters);
				// Party is cleared before the message, and the leave reason picks between the
				// kick, inactivity and generic texts.
				Party = null;
				switch (partyLeaveEvent.Reason)
				{
					case PartyLeaveReason.Kick:
						WriteSystemMessage(LocStrings.YouWereKickedFromTheParty);
						break;
					case PartyLeaveReason.InactiveForTooLong:
						WriteSystemMessage(LocStrings.YouLeftThePartyDueToInactivity);
						break;
					default:
						WriteSystemMessage(LocStrings.YouLeftTheParty);
						break;
				}
				break;

			case EventCode.PartyMemberAdd:
				PartyMemberAddEvent partyMemberAddEvent = CompactDataContract.FromParams<PartyMemberAddEvent>(eventData.Parameters);
				// The indexer adds a new member or replaces an existing entry with the same id.
				Party.Members[partyMemberAddEvent.Member.Id] = partyMemberAddEvent.Member;
				WriteSystemMessage(LocStrings.PartyMemberJoined, partyMemberAddEvent.Member.Name);
				break;

			case EventCode.PartyMemberRemove:
				PartyMemberRemoveEvent partyMemberRemoveEvent = DataContract.FromParams<PartyMemberRemoveEvent>(eventData.Parameters);
				Party.PartyMember partyMember;
				// A removal for an unknown member id is ignored without any message.
				if (Party.Members.TryGetValue(partyMemberRemoveEvent.MemberId, out partyMember))
				{
					Party.Members.Remove(partyMemberRemoveEvent.MemberId);
					switch (partyMemberRemoveEvent.Reason)
					{
						case PartyLeaveReason.Kick:
							WriteSystemMessage(LocStrings.PartyMemberWasKicked, partyMember.Name);
							break;
						default:
							WriteSystemMessage(LocStrings.PartyMemberLeft, partyMember.Name);
							break;
					}
				}
				break;

			case EventCode.PartyMemberUpdate:
				PartyMemberUpdateEvent partyMemberUpdateEvent = CompactDataContract.FromParams<PartyMemberUpdateEvent>(eventData.Parameters);
				Party.Members[partyMemberUpdateEvent.Member.Id] = partyMemberUpdateEvent.Member;
				break;

			case EventCode.PartySetLeader:
				PartySetLeaderEvent partySetLeaderEvent = DataContract.FromParams<PartySetLeaderEvent>(eventData.Parameters);
				Guid oldLeaderId = Party.LeaderId;
				Party.LeaderId = partySetLeaderEvent.LeaderId;
				// A message is written only when the leader actually changed and the new leader's
				// entry can be found.
				if (Party.Leader != null && oldLeaderId != Party.LeaderId)
					WriteSystemMessage(LocStrings.N0IsNowThePartyLeader, Party.Leader.Name);
				break;
		}

		// Forwarded for every event code, including ones the switch above does not handle.
		if (EventReceived != null)
			EventReceived(eventCode, eventData);
	}

	private void Client_OperationResponseReceived(OpCode opCode, ReturnCode returnCode, ExitGames.Client.Photon.OperationResponse operationResponse)
	{
		Debug.Log("HomeServerClient - OpResponse[" + opCode + "] - " + returnCode);

		switch (opCode)
		{
			case OpCode.GetProfile:
				GetProfileResponse getProfileResponse = CompactDataContract.FromParams<GetProfileResponse>(operationResponse.Parameters);
				Debug.Log("HomeServerClient - Got Profile: " + getProfileResponse.Profile.AccountName);
				ProfileManager.Profile = getProfileResponse.Profile;
				break;

			case OpCode.SendCommand:
				SendCommandResponse sendCommandResponse = DataContract.FromParams<SendCommandResponse>(operationResponse.Parameters);
				Action<bool> callback;
				// The command callback is found by request id, invoked with the Handled flag if
				// not null, and removed either way, so each id fires once.
				if (commandCallbacks.TryGetValue(sendCommandResponse.Id, out callback))
				{
					if (callback != null)
						callback(sendCommandResponse.Handled);
					commandCallbacks.Remove(sendCommandResponse.Id);
				}
				break;
		}

		Action<ReturnCode, ExitGames.Client.Photon.OperationResponse> responseHandler;
		// Waiting handlers are one-shot. Exceptions are logged so the handler is still removed and
		// the response still reaches OperationResponseReceived.
		if (waitingOpResponseHandlers.TryGetValue(opCode, out responseHandler))
		{
			try
			{
				responseHandler(returnCode, operationResponse);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
			}
			waitingOpResponseHandlers.Remove(opCode);
		}

		if (OperationResponseReceived != null)
			OperationResponseReceived(opCode, returnCode, operationResponse);
	}

	public static void Logout()
	{
		// The flag makes Client_Disconnected treat this as a logout and go back to the login
		// state.
		intentionalDisconnect = true;
		Client.Disconnect();
	}

	public void OnApplicationQuit()
	{
		appIsShuttingDown = true;
		Client.Disconnect();
		// Pumps the client once more right after disconnecting, so the client gets to run its
		// update before the application exits.
		Client.Update();
	}

	public void ClearWaitingResponses()
	{
		// Dropped handlers are not called, but late responses still go through the built-in switch
		// and OperationResponseReceived.
		waitingOpResponseHandlers.Clear();
	}

	public void CallOpRequest(OpCode opCode, Action<ReturnCode, ExitGames.Client.Photon.OperationResponse> responseHandler)
	{
		// A duplicate request is not sent at all, and its handler is never called.
		if (waitingOpResponseHandlers.ContainsKey(opCode))
		{
			Debug.LogError("CallOpRequest already has an outstanding request for opcode: " + opCode);
			return;
		}

		// NOTE: We need to not "wait" for a response for an op request (i.e. don't add it to the dictionary above) when we are expecting
		//	to receive multiple op responses in response to our initial op request

		if (responseHandler != null)
			waitingOpResponseHandlers.Add(opCode, responseHandler);
		// With a null handler nothing is tracked, so several requests with the same OpCode can be
		// in flight at once.
		Client.SendOpRequest(opCode, true);
	}

	/// <summary>
	/// Same waiting-handler rules as the parameterless overload, but sends a DataContract payload.
	/// </summary>
	public void CallOpRequest(OpCode opCode, DataContract data, Action<ReturnCode, ExitGames.Client.Photon.OperationResponse> responseHandler)
	{
		if (waitingOpResponseHandlers.ContainsKey(opCode))
		{
			Debug.LogError("CallOpRequest already has an outstanding request for opcode: " + opCode);
			return;
		}

		// NOTE: We need to not "wait" for a response for an op request (i.e. don't add it to the dictionary above) when we are expecting
		//	to receive multiple op responses in response to our initial op request

		if (responseHandler != null)
			waitingOpResponseHandlers.Add(opCode, responseHandler);
		Client.SendOpRequest(opCode, data, true);
	}

	/// <summary>
	/// Same waiting-handler rules again, for a CompactDataContract payload.
	/// </summary>
	public void CallOpRequest(OpCode opCode, CompactDataContract data, Action<ReturnCode, ExitGames.Client.Photon.OperationResponse> responseHandler)
	{
		if (waitingOpResponseHandlers.ContainsKey(opCode))
		{
			Debug.LogError("CallOpRequest already has an outstanding request for opcode: " + opCode);
			return;
		}

		// NOTE: We need to not "wait" for a response for an op request (i.e. don't add it to the dictionary above) when we are expecting
		//	to receive multiple op responses in response to our initial op request

		if (responseHandler != null)
			waitingOpResponseHandlers.Add(opCode, responseHandler);
		Client.SendOpRequest(opCode, data, true);
	}

	public void SendChatMessage(SendChatRequest sendChatRequest)
	{
		// These are client-handled commands
		if (sendChatRequest.Channel != ChatMessageChannel.Web && sendChatRequest.Channel != ChatMessageChannel.RConQuery)
			CallOpRequest(OpCode.Chat, sendChatRequest, null);
	}

	public void SendCommand(string command, Action<bool> callback)
	{
		var sendCommandRequest = new SendCommandRequest();
		// For example, the first command gets id 0 and the next id 1. The callback is stored
		// before sending so the response can find it.
		sendCommandRequest.Id = nextCommandId++;
		sendCommandRequest.Command = command;
		commandCallbacks[sendCommandRequest.Id] = callback;
		// A null waiting handler is passed so several commands can be pending at once; they are
		// matched by id in Client_OperationResponseReceived.
		CallOpRequest(OpCode.SendCommand, sendCommandRequest, null);
	}


	public void ProcessChatMessage(ChatMessage chatMessage)
	{
		var senderTuple = new Tuple2<Guid, string>();
		senderTuple.First = chatMessage.SenderId;
		senderTuple.Second = chatMessage.SenderName;

		// Messages from ignored senders are dropped before any signal or chat output; with no
		// profile loaded, nothing is filtered.
		if (ProfileManager.Profile != null &&
				ProfileManager.Profile.Contacts.IgnoresById.ContainsKey(chatMessage.SenderId))
			return;

		IncomingMessageSignal.Dispatch(chatMessage.Channel, chatMessage.Message, senderTuple);
		PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.AddMessage(chatMessage);

		// Admin and system-wide messages are also shown as alerts, in their own warning colors.
		switch (chatMessage.Channel)
		{
			case ChatMessageChannel.Admin:
				ShowAlertMessageSignal.Dispatch(chatMessage.Message, GlobalResources.GetGlobalResources().ChatColors.AdminWarn);
				break;
			case ChatMessageChannel.SystemToAll:
				ShowAlertMessageSignal.Dispatch(chatMessage.Message, GlobalResources.GetGlobalResources().ChatColors.SystemWarn);
				break;
		}
	}

	public void ProcessLocMessage(LocMessage locMessage)
	{
		// The localized text is built from the message's string key and parameters. Unlike chat
		// messages, there is no ignore filter and no direct add to the chat panel.
		string locString = LocDataManager.FormatString(locMessage.LocString, locMessage.Params.ToArray());
		IncomingMessageSignal.Dispatch(locMessage.Channel, locString, null);
		switch (locMessage.Channel)
		{
			case ChatMessageChannel.Admin:
				ShowAlertMessageSignal.Dispatch(locString, GlobalResources.GetGlobalResources().ChatColors.AdminWarn);
				break;
			case ChatMessageChannel.SystemToAll:
				ShowAlertMessageSignal.Dispatch(locString, GlobalResources.GetGlobalResources().ChatColors.SystemWarn);
				break;
		}
	}

	public void WriteRConResponse(string input, params string[] args)
	{
		// The input is a format string. For example, "{0} ok" with "x" gives "x ok" on the RCon
		// channel in both the signal and the chat panel.
		var message = string.Format(input, args);
		IncomingMessageSignal.Dispatch(ChatMessageChannel.RCon, message, null);
		var ui = PrefabSingletonBehaviour<SessionUIRoot>.Instance;
		var chat = ui.Chat;
		var chatMessage = new ChatMessage() { Channel = ChatMessageChannel.RCon, Message = message };
		chat.AddMessage(chatMessage);
	}

	public void WriteRConResponse(LocStrings locString, params string[] args)
	{
		// Same output as the string overload, but the format comes from the localized string.
		var message = LocDataManager.FormatString(locString, args);
		IncomingMessageSignal.Dispatch(ChatMessageChannel.RCon, message, null);
		var ui = PrefabSingletonBehaviour<SessionUIRoot>.Instance;
		var chat = ui.Chat;
		var chatMessage = new ChatMessage() { Channel = ChatMessageChannel.RCon, Message = message };
		chat.AddMessage(chatMessage);
	}

	public void WriteSystemMessage(string input, params string[] args)
	{
		// Writes to the Command channel, which is also used for loot and party notices.
		var message = string.Format(input, args);
		IncomingMessageSignal.Dispatch(ChatMessageChannel.Command, message, null);
		var ui = PrefabSingletonBehaviour<SessionUIRoot>.Instance;
		var chat = ui.Chat;
		var chatMessage = new ChatMessage() { Channel = ChatMessageChannel.Command, Message = message };
		chat.AddMessage(chatMessage);
	}

	/// <summary>
	/// The party event handlers use this localized overload with member or inviter names as
	/// arguments.
	/// </summary>
	public void WriteSystemMessage(LocStrings locString, params string[] args)
	{
		var message = LocDataManager.FormatString(locString, args);
		IncomingMessageSignal.Dispatch(ChatMessageChannel.Command, message, null);
		var ui = PrefabSingletonBehaviour<SessionUIRoot>.Instance;
		var chat = ui.Chat;
		var chatMessage = new ChatMessage() { Channel = ChatMessageChannel.Command, Message = message };
		chat.AddMessage(chatMessage);
	}

	public void InviteToParty(Guid playerId, string playerName)
	{
		// These checks only log; the invite request is still sent.
		if (HasPartyInvite)
			Debug.LogError("InviteToParty() called, but we have our own pending invite");

		if (InParty && Party.LeaderId != CredentialsManager.Account.Id)
			Debug.LogError("InviteToParty() called, but we are NOT the party leader");

		var request = new InviteToPartyRequest();
		request.AccountId = playerId;
		request.AccountName = playerName;
		CallOpRequest(OpCode.InviteToParty, request, null);
	}

	public void RespondToPartyInvite(bool accept)
	{
		// Returns early with no invite. The invite itself is cleared only when a PartyJoin or
		// PartyInviteExpire event arrives.
		if (!HasPartyInvite)
		{
			Debug.LogError("RespondToPartyInvite() called, but we dont have an invite to respond to");
			return;
		}

		var request = new RespondToPartyInviteRequest();
		request.Accept = accept;
		request.PartyId = partyInvite.Value;
		CallOpRequest(OpCode.RespondToPartyInvite, request, null);
	}

	public void LeaveParty()
	{
		// This check only logs, and the leave request is sent even when not in a party.
		if (!InParty)
			Debug.LogError("LeaveParty() called, but we are not IN a party");

		CallOpRequest(OpCode.LeaveParty, null);
	}

	public void KickPartyMember(Guid memberId)
	{
		// Unlike the invite checks, both checks here stop the request; the removal shows up later
		// as a PartyMemberRemove event.
		if (!InParty)
		{
			Debug.LogError("KickPartyMember() called, but we are not in a party");
			return;
		}

		if (Party.LeaderId != CredentialsManager.Account.Id)
		{
			Debug.LogError("KickPartyMember() called, but we are NOT the party leader");
			return;
		}

		var request = new KickPartyMemberRequest();
		request.AccountId = memberId;
		CallOpRequest(OpCode.KickPartyMember, request, null);
	}

	public void SetPartyLeader(Guid memberId)
	{
		// Both checks stop the request; the new leader is applied only when the PartySetLeader
		// event arrives.
		if (!InParty)
		{
			Debug.LogError("SetPartyLeader() called, but we are not in a party");
			return;
		}

		if (Party.LeaderId != CredentialsManager.Account.Id)
		{
			Debug.LogError("SetPartyLeader() called, but we are NOT the party leader");
			return;
		}

		var request = new SetPartyLeaderRequest();
		request.AccountId = memberId;
		CallOpRequest(OpCode.SetPartyLeader, request, null);
	}
}
