namespace ZALDATEC.BotPlayer {
	public sealed partial class SetDesiredFacingDirection {
		private AiBot bot;
	}
}
