using strange.extensions.mediation.impl;
using System.Collections.Generic;

public partial class UITutorialDialogMediator
{
	/// <summary>
	/// Property injection runs after construction, so these properties are null inside any
	/// constructor.
	/// </summary>
	[Inject]
	public UITutorialDialog view { get; set; }
	[Inject]
	public UITutorialShowTargetSignal UITutorialShowTargetSignal { get; set; }
	[Inject]
	public UITutorialModel UITutorialModel { get; set; }
}
