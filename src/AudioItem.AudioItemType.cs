public partial class AudioItem
{
	public enum AudioItemType
	{
		Gameplay,
		Master,
		Music,
		VoiceOver,
	}
}
