/*
 * Names the navigables loaded at the root, which are popups, tooltips and alert overlays.
 */
using System.Collections.Generic;

public class RootNavState : NavState
{
	public override List<NavigableType> GetLoadState( )
	{
		List<NavigableType> loadTypes = new List<NavigableType>( );
		loadTypes.Add( NavigableType.Popup );
		loadTypes.Add( NavigableType.Tooltip );
		loadTypes.Add( NavigableType.AlertMessageOverlay );
		return loadTypes;
	}
}
