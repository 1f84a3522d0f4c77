/*
 * Holds the current and the requested game state plus an application-focus flag that starts true.
 * InGame is true only when the current state is a GameSession, so it is false when the state is
 * null.
 */
using strange.extensions.injector.api;

namespace Twitch.Client.Shared.Model
{
    [Implements(InjectionBindingScope.CROSS_CONTEXT)]
    public class GameStateModel
    {
        public GameStateBase ChangeToState;
        public GameStateBase CurrentGameState;
        public bool ApplicationHasFocus = true;

        public GameStateModel()
        {
        }

        public bool InGame()
        {
            return CurrentGameState is GameSession;
        }
    }
}
