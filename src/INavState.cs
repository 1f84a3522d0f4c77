using System.Collections.Generic;

public interface INavState
{
	/// <summary>
	/// Returns false when no navigable is stored for the given type.
	/// </summary>
	bool TryGetValue(NavigableType type, out Navigable navigable);
	void Add(NavigableType type, Navigable navigable);
	void Remove(NavigableType type);
	List<NavigableType> GetLoadState();
}
