using System.Collections.Generic;

public partial class NavState
{
	/// <summary>
	/// At most one Navigable per NavigableType, since dictionary keys are unique.
	/// </summary>
	public Dictionary<NavigableType, Navigable> navigables;
}
