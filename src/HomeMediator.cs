public partial class HomeMediator : strange.extensions.mediation.impl.Mediator
{
	public HomeMediator()
	{
	}

	/// <summary>
	/// On registration it dispatches true on the friends list's show signal, without calling
	/// base.OnRegister.
	/// </summary>
	public override void OnRegister()
	{
		this.view.FriendsList.ShowFriendsListSignal.Dispatch(true);
	}
}
