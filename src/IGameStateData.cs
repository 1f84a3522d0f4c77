public interface IGameStateData
{
	/// <summary>
	/// The handler has one GoTo method per state data type, and the data chooses which one to call.
	/// </summary>
	void GoToGameState(IGameStateDataHandler handler);
}
