using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Apex;
using Apex.LoadBalancing;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class WeaponScript
{
	public string ArmsAnimationTag;
	public WeaponSlots AssignedSlot;
	public CameraAnimation cameraAnimation;
	public Transform clip;
	public GameObject CrosshairPrefab;
	public float currentRecoil;
	/// <summary>
	/// A const, so its value is compiled into every place that uses it.
	/// </summary>
	public const float MAX_RECOIL = 12f;
	public AnimationCurve RecoilPathX;
	public AnimationCurve RecoilPathY;
	public AnimationCurve RecoilBoundsWidth;
	public AnimationCurve RecoilBoundsHeight;
	/// <summary>
	/// Separate from currentRecoil; writing one does not change the other.
	/// </summary>
	public float EDITOR_CurrentRecoil;
	public Vector3 ClipStartPos;
	public GameSession gameSession;
	public string Id;
	public int layerMask;
	public float lowAmmoSoundPct;
	public AudioClip scopeInClip;
	public AudioClip scopeOutClip;
	public Texture2D ScopeTexture;
	/// <summary>
	/// Starts as an empty array, so iterating the triggers works before any are assigned.
	/// </summary>
	public IWeaponEffectTrigger[] WeaponEffectTriggers = new IWeaponEffectTrigger[0];
}
