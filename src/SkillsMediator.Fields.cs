using UnityEngine;
using strange.extensions.mediation.impl;
using Twitch;

public partial class SkillsMediator
{
	/// <summary>
	/// Set by injection rather than in the scene; the mediator reaches its Skills view only through
	/// this.
	/// </summary>
	[Inject]
	public Skills view { get; set; }
}
