/*
 * Empty payload whose GoToGameState routes to the handler's GoToTutorial method.
 */
namespace Twitch.Client.Shared.Model
{
    public class GameStateTutorialData : IGameStateData
    {
        public GameStateTutorialData()
        {
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToTutorial(this);
        }
    }
}
