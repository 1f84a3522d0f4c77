/*
 * Command run in sequence when the session context starts. It injects the scene's SessionUIRoot,
 * then binds that instance so later injections share it. It configures the chat log as a
 * 500-pixel-wide panel with a vertical extent of 0.25 and no close or resize controls, then
 * dispatches the scrim and display signals. Finally it disconnects from the lobby and refreshes
 * the friends list.
 */
using Twitch;
using Twitch.Client.Signals;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using Twitch.Client.Signals.PresenceBar;

public class GameSessionStartCommand : Command {
	[Inject]
	public LobbyClient LobbyClient {
		get;
		set;
	}
	[Inject]
	public ConfigureChatLogSignal ConfigureChatLogSignal {
		get;
		set;
	}
	[Inject]
	public DisplayChatLogSignal DisplayChatLogSignal {
		get;
		set;
	}
	[Inject]
	public Twitch.Client.Signals.ChatLogScrimRequiredSignal ChatLogScrimRequiredSignal {
		get;
		set;
	}
	[Inject]
	public UpdateFriendsListSignal UpdateFriendsListSignal {
		get;
		set;
	}

	public override void Execute() {
		injectionBinder.injector.Inject (PrefabSingletonBehaviour<SessionUIRoot>.Instance,false);
		injectionBinder.Bind<SessionUIRoot>().To (PrefabSingletonBehaviour<SessionUIRoot>.Instance);

		ChatLogConfig chatLogConfig = new ChatLogConfig();
		chatLogConfig.Location = new Vector3(60, 220, 0);
		chatLogConfig.VerticalExtent = 0.25f;
		chatLogConfig.WidthInPixels = 500;
		chatLogConfig.ShowCloseButton = false;
		chatLogConfig.ShowResizer = false;

		ConfigureChatLogSignal.Dispatch(chatLogConfig);
		ChatLogScrimRequiredSignal.Dispatch(true);
		DisplayChatLogSignal.Dispatch(false);

		// Disconnect from the lobby.
		LobbyClient.Disconnect();
		UpdateFriendsListSignal.Dispatch();
	}
}
