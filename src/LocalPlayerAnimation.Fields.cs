public partial class LocalPlayerAnimation
{
	public float adsCrossFadeSpeed;
	public UnityEngine.Animation armsAnimComp;
	/// <summary>
	/// The arms, weapon and sound reload queues are separate, and each is created empty at
	/// declaration.
	/// </summary>
	public System.Collections.Generic.Queue<UnityEngine.AnimationState> armsReloadQueue = new System.Collections.Generic.Queue<UnityEngine.AnimationState>();
	public CameraAnimation cameraAnimation;
	public WeaponScript currWeaponScript;
	public LocalPlayerAnimation.AnimationTriggerEvent defaultFireTrigger;
	public LocalPlayerAnimation.AnimationTriggerEvent defaultReloadTrigger;
	public LocalPlayerAnimation.AnimationTriggerEvent defaultThrowTrigger;
	public float equipSpeed;
	public LocalPlayer localPlayer;
	public UnityEngine.AudioClip postReloadSoundClip;
	public UnityEngine.AudioClip preReloadSoundClip;
	public bool printAnimations;
	public UnityEngine.AudioClip reloadSoundClip;
	public System.Collections.Generic.Queue<UnityEngine.AudioClip> soundClipReloadQueue = new System.Collections.Generic.Queue<UnityEngine.AudioClip>();
	public UnityEngine.Animation weaponAnimComp;
	public System.Collections.Generic.Queue<UnityEngine.AnimationState> weaponReloadQueue = new System.Collections.Generic.Queue<UnityEngine.AnimationState>();
	public LocalWeaponAnimations.WeaponAnimations armsAnimSet;
	public LocalWeaponAnimations.WeaponAnimations weaponAnimSet;
	private LocalWeaponAnimations localWeaponAnims;
	private SimpleCharacterMotor motor;
	private AnimState reloadCameraAnimState;
	/// <summary>
	/// Starts as an empty string, not null, so comparing ids needs no null check.
	/// </summary>
	private string currWeaponId = string.Empty;
	/// <summary>
	/// Indexing a missing key throws KeyNotFoundException; TryGetValue avoids that.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, float> canFireAgainAtDictionary = new System.Collections.Generic.Dictionary<string, float>();
	private System.Collections.Generic.List<string> StartingAnimations = new System.Collections.Generic.List<string>();
	private System.Collections.Generic.List<AnimationTriggerEvent> Triggers = new System.Collections.Generic.List<AnimationTriggerEvent>();

	public partial class AnimationTriggerEvent
	{
		public string AnimationName;
		/// <summary>
		/// In Unity's normalized time, 0 is a clip's start and 1 its end.
		/// </summary>
		public float NormalizedTime;
		public LocalWeaponAnimations.EventKeyType Type;
	}
}
