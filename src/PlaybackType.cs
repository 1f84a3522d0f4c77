/// <summary>
/// Members share names with LocSoundPack's GameplayAudioItem and RoundInfoAudioItem.
/// </summary>
public enum PlaybackType
{
	Gameplay,
	RoundInfo,
}
