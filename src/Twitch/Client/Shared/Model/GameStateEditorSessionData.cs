/*
 * Empty payload whose GoToGameState routes to the handler's GoToEditorSession, selecting that
 * state by type alone.
 */
namespace Twitch.Client.Shared.Model
{
    public class GameStateEditorSessionData : IGameStateData
    {
        public GameStateEditorSessionData()
        {
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToEditorSession(this);
        }
    }
}
