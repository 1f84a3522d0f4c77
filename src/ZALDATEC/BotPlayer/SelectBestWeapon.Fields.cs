namespace ZALDATEC.BotPlayer {
	public sealed partial class SelectBestWeapon {
		private AiBot bot;
	}
}
