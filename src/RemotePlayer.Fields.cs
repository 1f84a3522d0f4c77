using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToRemotePlayer;

public partial class RemotePlayer
{
	public Guid AccountId;
	public string AccountName;
	public RemotePlayerAnimation animationComponent;
	public int Armor;
	public PlayerAvatarLoadoutData AvatarLoadoutData;
	public PlayerBuffEffectManager BuffEffectManager;
	public PlayerBuffsManager Buffs;
	public WeaponSlots CurrentWeaponSlot;
	public Material[] defaultMaterials;
	public Color EnemyMinimapColor;
	public Color EnemySilhouetteColor;
	public float EnemySilhouetteWidth;
	public AudioItem FootstepsSound;
	public Color FriendlyMinimapColor;
	public Color FriendlySilhouetteColor;
	public float FriendlySilhouetteWidth;
	public int FullHealth;
	public RemotePlayerWeapon GrenadeWeapon;
	public float Health; // also: int=6
	public int HostileLayer;
	public bool IgnorePlayerStateUpdates;
	public bool isVisible;
	public AudioClip JumpClip;
	public AudioItem LandSound;
	public int lastPositionalUpdateTimestamp;
	public float lastTimeShotFired;
	public Transform LeftWeaponTransform;
	public Vector3HistorySet LookAtHistory;
	public RemotePlayerWeapon MeleeWeapon;
	public RemotePlayerMeshLazyLoader MeshLoader;
	public Texture2D minimapBeaconTexture;
	public Texture2D minimapTexture;
	public AdvancedMovementSounds movementSound;
	public int Ping; // also: ushort=3
	public Vector3HistorySet PositionHistory;
	public RemotePlayerWeapon PrimaryWeapon;
	public float pwnableUntill; // also: int=6
	public UnityEngine.Object pwnSound;
	public int RagdollLayer;
	public Transform RightWeaponTransform;
	public RemotePlayerWeapon SecondaryWeapon;
	public int ServerId;
	public AugmentedPlayerSettings Settings;
	public float silhoutteScale;
	public Skills Skills;
	public RemotePlayerWeapon SpecialWeapon;
	public Transform SpineTransform;
	public AudioItem SprintSound;
	public TwitchTeams Team;
	public bool ThirdPersonRagdoll;
	public bool usingDefaultMaterials;
	public bool WaitingToRespawn;
	public int WeaponLayer;
}
