namespace ZALDATEC.BotPlayer {
	public sealed partial class ScanForLocalOpenPositions {
		private AiBot bot;
	}
}
