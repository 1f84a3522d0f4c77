using UnityEngine;

public partial class TerminatorMediator
{
	/// <summary>
	/// Set by injection, not in the scene.
	/// </summary>
	[Inject]
	public Navigable view { get; set; }
}
