public partial class HomeMediator
{
	/// <summary>
	/// Set by property injection after construction, so it is null inside the constructor.
	/// </summary>
	[Inject]
	public Home view { get; set; }
}
