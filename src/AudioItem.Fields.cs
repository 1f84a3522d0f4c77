public partial class AudioItem
{
	public UnityEngine.AudioSource audioSource;
	public bool destroyOnComplete;
	public OverlayMode overlayMode;
	public string queueCategory;
	public bool soundWasPlaying;
	public float volumeScale;
}
