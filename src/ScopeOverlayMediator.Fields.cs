using UnityEngine;

public partial class ScopeOverlayMediator
{
	/// <summary>
	/// Set by the injector when the mediator is created, and null before that.
	/// </summary>
	[Inject]
	public Navigable view { get; set; }
}
