using UnityEngine;

public partial class RemoteWeaponAnimations
{
	public RemoteWeaponAnimations.WeaponAnimationState aimState;
	public RemoteWeaponAnimations.WeaponAnimationState crouchState;
	public RemoteWeaponAnimations.WeaponAnimationState fireState;
	public RemoteWeaponAnimations.WeaponAnimationState idleState;
	public RemoteWeaponAnimations.WeaponAnimationState jumpState;
	public RemoteWeaponAnimations.WeaponAnimationState reloadState;
	public RemoteWeaponAnimations.WeaponAnimationState runState;
	public RemoteWeaponAnimations.WeaponAnimationState sprintState;
	public RemoteWeaponAnimations.WeaponAnimationState standState;

	public partial class WeaponAnimationState
	{
		public AnimationClip upperClip;
		public AnimationClip upperAdditiveClip;
		public AnimationClip upperLookClip;
		public float crossFade;
	}
}
