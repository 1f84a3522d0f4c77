namespace ZALDATEC.BotPlayer {
	public sealed partial class SetBestThreatTarget {
		private AiBot bot;
	}
}
