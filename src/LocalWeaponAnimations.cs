using System;
using UnityEngine;

public class LocalWeaponAnimations : MonoBehaviour
{
	/// <summary>
	/// Unity serializes enum fields as integers, so reordering members changes the meaning of saved
	/// event keys.
	/// </summary>
	public enum EventKeyType
	{
		Fire,
		Reload,
		Throw
	}

	[Serializable]
	public class EventKey
	{
		public EventKeyType Type;
		/// <summary>
		/// A float, so it can hold fractional frame values.
		/// </summary>
		public float FrameNumber;
	}

	[Serializable]
	public class WeaponAnimationState
	{
		public AnimationClip clip;
		// Default crossfade time between blended clips; the inspector's serialized value replaces it.
		public float crossfade = 0.3f;
		public bool useCustomBlendMode;
		public AnimationBlendMode customBlendMode;
		/// <summary>
		/// Starts as an empty array, so states with no events iterate without a null check.
		/// </summary>
		public EventKey[] EventKeys = new EventKey[0];
	}

	// Serialized states are never null in a loaded weapon, so each one starts as an empty state.
	[Serializable]
	public class WeaponAnimations
	{
		public WeaponAnimationState idleState = new WeaponAnimationState();
		public WeaponAnimationState runState = new WeaponAnimationState();
		public WeaponAnimationState sprintState = new WeaponAnimationState();
		public WeaponAnimationState adsState = new WeaponAnimationState();
		public WeaponAnimationState preReloadState = new WeaponAnimationState();
		public WeaponAnimationState reloadState = new WeaponAnimationState();
		public WeaponAnimationState postReloadState = new WeaponAnimationState();
		public WeaponAnimationState equipState = new WeaponAnimationState();
		public WeaponAnimationState attackEquipState = new WeaponAnimationState();
		/// <summary>
		/// Empty by default; code that picks a fire state must handle a length of zero.
		/// </summary>
		public WeaponAnimationState[] fireStates = new WeaponAnimationState[0];
		public WeaponAnimationState adsFireState = new WeaponAnimationState();
		public WeaponAnimationState throwState = new WeaponAnimationState();
		public WeaponAnimationState jumpState = new WeaponAnimationState();
		public WeaponAnimationState landState = new WeaponAnimationState();
	}

	public WeaponAnimations armsAnimations = new WeaponAnimations();
	public WeaponAnimations weaponAnimations = new WeaponAnimations();
}
