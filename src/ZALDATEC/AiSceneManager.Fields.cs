using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.DataContracts.GameServer;

namespace ZALDATEC
{
	public partial class AiSceneManager
	{
		public List<AiBot> _agentEntities;
		public List<IItem> _ai_location_items;
		public SO_AmmoSpawner[] _ammoSpawners;
		public SO_ArmorSpawner[] _armorSpawners;
		public SO_BuffPowerupSpawner[] _buffPowerupSpawners;
		public SO_CapturePoint[] _capturePoints;
		public Ai_Location[] _customLocations;
		public SO_Destructible[] _destructibles;
		public Dictionary<GameObject, IEntity> _entityLookup;
		public SO_FlagSpawn[] _flagSpawners;
		public SO_GiftSpawn[] _giftSpawners;
		public SO_GrenadeLauncher[] _grenadeLauncherSpawners;
		public SO_HealthSpawner[] _healthSpawners;
		public List<IItem> _items;
		public Ai_JumpLink[] _jumpLinks;
		public SO_JumpPad[] _jumpPads;
		public List<ILivingEntity> _livingEntities;
		public SO_MovingPlatform[] _movingPlatforms;
		public SO_PlayerSpawn[] _playerSpawners_all;
		public List<SO_PlayerSpawn> _playerSpawners_gameType;
		public Dictionary<GameObject, AiRayTest> _rayTestLookup;
		public SO_Teleporter[] _teleporters;
		public SO_TractorBeam[] _tractorBeams;
		public SO_WeaponSpawner[] _weaponSpawners;
		public AiGameSession aiSession;
		public float countDownTime;
		public float endTime;
		public Coroutine gameStateRoutine;
		public static AiSceneManager instance;
		public int lastGameRoundObjectIIndex;
		public float roundTime;
		public TdAiGameSession tdAiSession;
		public int walkableAreaMask;
		public Queue<AiGamePlay_ThreatData> queue_Pool_ThreatData = new Queue<AiGamePlay_ThreatData>();
		public LayerMask coverLayer;
		public LayerMask rayTestStaticEnvironment;
		public LayerMask rayTestGround;
		public int nextSpawnPointIndex;
		public Ai_MovingPlatform prefab_movingPlatform;
		public Ai_JumpPad prefab_jumpPad;
	}
}
