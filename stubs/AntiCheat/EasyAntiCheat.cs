// Stand-in for the Easy Anti-Cheat client (EasyAntiCheat.Client): only the state-change kinds the game reports; nothing is ever detected.
namespace EasyAntiCheat.Client
{
	public enum StateChangeType
	{
		ClientErrorStarting,
		ClientOfflineInitHeartbeatFailure,
		IntegrityCheckFailure
	}
}
