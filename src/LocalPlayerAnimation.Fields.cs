public partial class LocalPlayerAnimation
{
	public float adsCrossFadeSpeed;
	public UnityEngine.Animation armsAnimComp;
	public System.Collections.Generic.Queue<UnityEngine.AnimationState> armsReloadQueue;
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
	public System.Collections.Generic.Queue<UnityEngine.AudioClip> soundClipReloadQueue;
	public UnityEngine.Animation weaponAnimComp;
	public System.Collections.Generic.Queue<UnityEngine.AnimationState> weaponReloadQueue;
}
