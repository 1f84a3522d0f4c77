using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MadGoat_SSAA;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using ClientPlayerToServer = Twitch.DataContracts.GameServer.ClientPlayerToServer;

public partial class LocalPlayer
{
	public string AccountName;
	public LocalPlayerAimTweening aimTweening;
	public AssetReference armsAssetReference;
	public AudioSource audioSource;
	public PlayerBuffEffectManager buffEffectManager;
	public LocalPlayerCameraPostProcess CameraPostProcess;
	public bool damagedOutOfZoom;
	public DamageOverlay DamageEffect;
	public Vector3 defaultCameraPos;
	public Material[] defaultMaterials;
	public bool FireButtonPressed;
	public float FireTimer; // also: int=7
	public bool ForceReequip;
	public Camera GunCamera;
	public AssetReference handsAssetReference;
	public bool HasDied;
	public int HealthDiminishedThreshold; // also: short=1
	public LocalPlayerInput inputController;
	public static LocalPlayer Instance; // also: bool=4
	public bool isBeingPwned;
	public bool isVisible;
	public bool IsZoomToggleActive;
	public float lastGrenadeTossTime;
	public WeaponSlots lastTickWeaponSlot;
	public int layerMask;
	public Transform LeftWeaponTransform;
	public bool lethalDamageInflicted;
	public Camera MainCamera;
	public AudioClip MyBodyshotSoundClip;
	public AudioClip MyHeadshotSoundClip;
	public AudioClip MyNutshotSoundClip;
	public AudioClip OpponentBackstabHitSoundClip;
	public AudioClip OpponentBodyshotHitSoundClip;
	public AudioClip OpponentHeadshotHitSoundClip;
	public AudioClip OpponentNutshotHitSoundClip;
	public GameObject playerGameObject;
	public List<RemotePlayer> playersBeingPwnd;
	public int positionSyncAck;
	public float PwnOvertime; // also: int=6
	public bool requestCancelPwn;
	public bool requestChangeLoadout;
	public bool requestPwn;
	public bool requestRespawn;
	public Transform RightWeaponTransform;
	public static bool RunMemoryCleanupOnRespawn;
	public float secondsTillPingUpdate; // also: int=4
	public AugmentedPlayerSettings Settings;
	public MadGoatSSAA ssaaLevel;
	public TwitchTeams Team;
	public ThirdPersonViewer ThirdPersonViewer;
	public int totalBackDamageInflicted;
	public int totalBodyDamageInflicted;
	public int totalHeadDamageInflicted;
	public int totalNutsDamageInflicted;
	public bool wasSprinting;
	public WeaponSlots? WeaponSlotAfterQuickMelee;
	public LocalPlayerAnimation PlayerAnimation;
	public SimpleCharacterMotor characterMotor;
	private SimpleMouseLook mouseLook;
	public BlurEffect BlurEffect;
}
