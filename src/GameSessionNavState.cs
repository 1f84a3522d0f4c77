/*
 * Lists the screens navigable in a session: editor and offline sessions get only end-of-round and
 * pause screens, while others also get the death screen and scoreboard.
 */
using System.Collections.Generic;

public class GameSessionNavState : NavState, INavState {
	public override List<NavigableType> GetLoadState() {
		List<NavigableType> ns = new List<NavigableType> ();
		var sessionIOC = GameSession.Instance is EditorGameSession || GameSession.Instance is OfflineGameSession;
		if (sessionIOC) {
			ns.Add (NavigableType.EndOfRoundScreen);
			ns.Add (NavigableType.PauseScreen);
		} else {
			ns.Add (NavigableType.EndOfRoundScreen);
			ns.Add (NavigableType.DeathScreen);
			ns.Add (NavigableType.PauseScreen);
			ns.Add (NavigableType.Scoreboard);
		}
		return ns;
	}
}
