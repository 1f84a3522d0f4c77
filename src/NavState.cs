/*
 * Holds the navigables open in one navigation state, keyed by type; GetLoadState lists which types
 * the state should load, and subclasses override it.
 */
using System.Collections.Generic;

public partial class NavState : INavState
{
	public NavState( )
	{
		navigables = new Dictionary<NavigableType, Navigable>( );
	}

	public virtual bool TryGetValue( NavigableType type, out Navigable navigable )
	{
		return navigables.TryGetValue( type, out navigable );
	}

	public virtual void Add( NavigableType type, Navigable navigable )
	{
		// Dictionary.Add throws when the type is already present, so a type can be added only once
		// until it is removed.
		navigables.Add( type, navigable );
	}

	public virtual void Remove( NavigableType type )
	{
		navigables.Remove( type );
	}

	public virtual List<NavigableType> GetLoadState( )
	{
		return new List<NavigableType>( );
	}

	public void Clear( )
	{
		// Replaces the map with a new empty one rather than emptying the current one.
		navigables = new Dictionary<NavigableType, Navigable>( );
	}
}
