/*
 * Names the navigables to load for the main menu lobby screen: avatar preview, lobby, scene setup
 * and background.
 */
using System.Collections.Generic;

public class MainMenuLobbyNavState : NavState
{
	public override List<NavigableType> GetLoadState( )
	{
		List<NavigableType> loadTypes = new List<NavigableType>( );
		loadTypes.Add( NavigableType.AvatarPreview );
		loadTypes.Add( NavigableType.Lobby );
		loadTypes.Add( NavigableType.MainMenuSceneSetup );
		loadTypes.Add( NavigableType.MainMenuBackground );
		return loadTypes;
	}
}
