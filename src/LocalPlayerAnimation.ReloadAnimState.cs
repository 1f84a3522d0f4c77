public partial class LocalPlayerAnimation
{
	/// <summary>
	/// Implicit values by position: NotReloading 0, PostReload 1, PreReload 2, Reloading 3.
	/// </summary>
	public enum ReloadAnimState
	{
		NotReloading,
		PostReload,
		PreReload,
		Reloading,
	}
}
