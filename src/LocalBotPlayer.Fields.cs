using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToRemotePlayer;
using ZALDATEC;

public partial class LocalBotPlayer
{
	public AiBot _aiBot; // also: IEntity=3
	public IAgent _bot;
	public CapsuleCollider _capsuleCollider;
	public Guid AccountId;
	public BotPlayerAnimation animationComponent;
	public float animatorSpeed;
	public BotAvatarLoadoutData AvatarLoadoutData;
	public PlayerBuffEffectManager BuffEffectManager;
	public Twitch.Math.Vector3 currentDirection;
	public Twitch.Math.Vector3 currentPosition;
	public WeaponSlots CurrentWeaponSlot;
	public Material[] defaultMaterials;
	public Color EnemyMinimapColor;
	public Color EnemySilhouetteColor;
	public float EnemySilhouetteWidth;
	public AudioItem FootstepsSound;
	public Color FriendlyMinimapColor;
	public Color FriendlySilhouetteColor;
	public float FriendlySilhouetteWidth;
	public LocalBotWeapon GrenadeWeapon;
	public int HostileLayer;
	public AudioClip JumpClip;
	public AudioItem LandSound;
	public PlayerFlags lastFlags;
	public float lastTimeShotFired;
	public UpdateLocalBotState latestBotState;
	public Transform LeftWeaponTransform;
	public Vector3HistorySet LookAtHistory;
	public LocalBotWeapon MeleeWeapon;
	public BotPlayerMeshLazyLoader MeshLoader;
	public Texture2D minimapBeaconTexture;
	public Texture2D minimapTexture;
	public AdvancedMovementSounds movementSound;
	public int Ping;
	public Vector3HistorySet PositionHistory;
	public LocalBotWeapon PrimaryWeapon;
	public GameObject pwnSound;
	public int RagdollLayer;
	public Transform RightWeaponTransform;
	public LocalBotWeapon SecondaryWeapon;
	public AugmentedPlayerSettings Settings;
	public CachedAugmentedBotSettings Settings_Cached;
	public float silhoutteScale;
	public LocalBotWeapon SpecialWeapon;
	public AudioItem SprintSound;
	public TwitchTeams Team;
	public bool ThirdPersonRagdoll;
	public bool usingDefaultMaterials;
	public bool WaitingToRespawn;
	public int WeaponLayer;
	public GameObject JumpSound;
	public PwnResource DefaultPwnResource;
	public Transform HeadTransform;
	public Transform PelvisTransform;
	public List<short> Skills = new List<short>();
	private BotPlayerConfig _botConfiguration;
	public LayerMask weaponHitMask;
	public LayerMask weaponTargetMask;
	public Transform gunCameraTransform;
	public PlayerStates PlayerState;
	public int FixedUpdatesSinceLastMovingPlatformUpdate { get; set; }
	public Vector3 MovingPlatformVelocity { get; set; }
}
