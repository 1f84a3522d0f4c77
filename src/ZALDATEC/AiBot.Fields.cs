using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Twitch;
using Twitch.DataContracts.GameServer;
using Apex.AI;
using Apex.AI.Components;

namespace ZALDATEC
{
	public partial class AiBot
	{
		public AgentType _agentType;
		public ILivingEntity _attackTarget;
		public SimpleBotMotor _botMotor;
		public LocalBotPlayer _botPlayer;
		public BotPlayerContext _context;
		public BotPlayerConfig _botConfiguration;
		public Vector3 newBotVelocity;
		public BotPlayerAnimation PlayerAnimation { get { return _botPlayer.AnimationComponent; } }
		public AiGamePlay_ThreatData _currentThreat;
		public IItem _locationTarget;
		public Transform _movedByTransform;
		public NavMeshAgent _navMeshAgent;
		public UtilityAIComponent _playerAI;
		public IItem _previouslocationTarget;
		public Coroutine ammoBuffRoutine;
		public Coroutine buffRoutine;
		public Coroutine checkAgentOffset;
		public AiRayTest closeQuarterRayTest;
		public float currentFireDuration;
		public PlayerFlags currentPlayerFlags;
		public bool damagedOutOfZoom;
		public BotPlayerInput inputController;
		public bool IsZoomToggleActive;
		public Vector3 lastBotPosition;
		public PlayerStates PlayerState;
		public Vector3 previousDestination;
		public bool roundEnded;
		public float secondsTillPingUpdate;
		public bool setFlag_ReloadOurWeapon;
		public float timeSinceLastDamageTaken;
		public float updateAnimationTimer;
	}
}
