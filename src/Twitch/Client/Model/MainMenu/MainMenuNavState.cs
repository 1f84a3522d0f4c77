/*
 * Names the navigables loaded for the main menu: nav bar, home, scene setup and background.
 */
using System.Collections.Generic;

namespace Twitch.Client.Model.MainMenu
{
	public class MainMenuNavState : NavState
	{
		public override List<NavigableType> GetLoadState( )
		{
			List<NavigableType> loadTypes = new List<NavigableType>( );
			loadTypes.Add( NavigableType.NavBar );
			loadTypes.Add( NavigableType.Home );
			loadTypes.Add( NavigableType.MainMenuSceneSetup );
			loadTypes.Add( NavigableType.MainMenuBackground );
			return loadTypes;
		}
	}
}
