using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Twitch.DataContracts.GameServer;

namespace ZALDATEC
{
	public partial class AiTdSessionSpawner
	{
		public AgentType agentType;
		public string assetName;
		public int currentWave;
		public GameObject FodderBot;
		public GameObject FodderGunBot;
		public int fodderGunPoolId;
		public int fodderPoolId;
		public static AiTdSessionSpawner instance;
		public GameObject MummyLauncherBot;
		public int mummyPoolId;
		public GameObject NinjaBot;
		public int ninjaPoolId;
		public SO_PlayerSpawn playerSpawnPoint;
		public GameObject PumpkingJackBot;
		public int pumpkingPoolId;
		public TDSpawnData RawData;
		public int subWave;
		public int subWaveTotalBots;
		public GameObject SuicideZombieBot;
		public int suicideZombiePoolId;
		public GameObject TankBot;
		public int tankPoolId;
		public int totalBots;
		public TDWave[] waveList;
		public TDSpawnData vaves;
		private List<AiSpawnCluster> _aiSpawners = new List<AiSpawnCluster>();
		private List<IEntity> fodderPool = new List<IEntity>();
		private List<IEntity> fodderGunPool = new List<IEntity>();
		private List<IEntity> tankPool = new List<IEntity>();
		private List<IEntity> ninjaPool = new List<IEntity>();
		private List<IEntity> mummyLauncherPool = new List<IEntity>();
		private List<IEntity> pumpkingJackPool = new List<IEntity>();
		private List<IEntity> SuicideZombiePool = new List<IEntity>();
	}
}
