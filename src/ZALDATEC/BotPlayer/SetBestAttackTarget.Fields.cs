namespace ZALDATEC.BotPlayer {
	public sealed partial class SetBestAttackTarget {
		private AiBot bot;
	}
}
