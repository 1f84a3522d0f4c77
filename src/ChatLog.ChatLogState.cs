public partial class ChatLog
{
	public enum ChatLogState
	{
		Closed,
		Open,
		Partial,
	}
}
