using strange.extensions.mediation.impl;
using System.Collections.Generic;

public partial class UITutorialDialogMediator
{
	[Inject]
	public UITutorialDialog view { get; set; }
}
