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
	public ILivingEntity _bot; // also: IAgent=3
	public CapsuleCollider _capsuleCollider;
	public Guid AccountId;
	public string AccountName;
	public BotPlayerAnimation animationComponent;
	public float animatorSpeed;
	public int Armor;
	public BotAvatarLoadoutData AvatarLoadoutData;
	public PlayerBuffEffectManager BuffEffectManager;
	public PlayerBuffsManager Buffs;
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
	public float Health; // also: int=9
	public int HostileLayer;
	public bool isVisible;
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
	public float pwnableUntill;
	public UnityEngine.Object pwnSound;
	public int RagdollLayer;
	public Transform RightWeaponTransform;
	public LocalBotWeapon SecondaryWeapon;
	public int ServerId;
	public AugmentedPlayerSettings Settings;
	public CachedAugmentedBotSettings Settings_Cached;
	public float silhoutteScale;
	public LocalBotWeapon SpecialWeapon;
	public Transform SpineTransform;
	public AudioItem SprintSound;
	public TwitchTeams Team;
	public bool ThirdPersonRagdoll;
	public bool usingDefaultMaterials;
	public bool WaitingToRespawn;
	public int WeaponLayer;
}
