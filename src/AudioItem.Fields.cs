public partial class AudioItem
{
	public UnityEngine.AudioSource audioSource;
	public bool destroyOnComplete;
	public OverlayMode overlayMode;
	public string queueCategory;
	public bool soundWasPlaying;
	public float volumeScale;
	public AudioItemType Type;
	public float destroyIfQueuedForSeconds;
	private float startingVolume;
	public System.Action<AudioItem> returnToPoolAction;

	public partial class QueuedAudioItem
	{
		public UnityEngine.Transform transform;
		public AudioItem soundInstance;
	}
}
