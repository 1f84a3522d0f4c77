using strange.extensions.mediation.impl;
using System.Collections.Generic;

public partial class UITutorialDialogMediator : Mediator 
{
	
	public UITutorialDialogMediator()
    {
    }
	
	public override void OnRegister()
	{
		base.OnRegister();

		// Targets shown after registration arrive through the signal.
		UITutorialShowTargetSignal.AddListener( view.AddTarget );

		// Any tutorial targets cached in the tutorial model we just add to the dialog view
		if( view.data != null )
		{
			// Targets registered before the view existed are kept in the model for this step and
			// added now.
			List<UITutorialRegisterTargetVO> deferredTargets = UITutorialModel.GetDeferred( view.data.Step );
			foreach( UITutorialRegisterTargetVO target in deferredTargets )
			{
				view.AddTarget( target );
			}
		}
	}

	public override void OnRemove()
	{
		UITutorialShowTargetSignal.RemoveListener( view.AddTarget );
		base.OnRemove();
	}
}
