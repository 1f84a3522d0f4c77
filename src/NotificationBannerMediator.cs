/*
 * Hooks the notification banner view into the shared hide handling and calls its Init when
 * registered.
 */
using Twitch;
public partial class NotificationBannerMediator : GameSessionMediator
{
	#region mediator
	
	protected override Navigable GetView()
	{
		return view;
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
        view.Init();
	}
	
	#endregion
	
	
	#region clean up
	
	public override void OnRemove()
	{
		base.OnRemove();
	}
	
	#endregion
}
