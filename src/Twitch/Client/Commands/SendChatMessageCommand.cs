/*
 * Routes an outgoing chat request by channel. Lobby and party messages go to the lobby client, and
 * also to the game session when one exists. Every other channel hands the whole request to
 * HomeServerManager.
 */
using Twitch.Client.Shared;
using Twitch.DataContracts;
using strange.extensions.command.impl;

namespace Twitch.Client.Commands
{
    public class SendChatMessageCommand : Command
    {
        [Inject]
        public SendChatRequest request { get; set; }

        [Inject]
        public LobbyClient LobbyClient { get; set; }

        [Inject]
        public HomeServerManager HomeServerManager { get; set; }

        public override void Execute()
        {
            if (request.Channel == ChatMessageChannel.Lobby ||
                request.Channel == ChatMessageChannel.Party)
            {
                LobbyClient.SendChat(request.Message, request.Channel);

                if (GameSession.Instance != null)
                    GameSession.Instance.SendChat(request.Message, request.Channel);
            }
            else
            {
                 HomeServerManager.SendChatMessage(request);
            }
        }
    }
}
