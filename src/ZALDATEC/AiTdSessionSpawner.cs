using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Twitch.DataContracts.GameServer;

namespace ZALDATEC
{
    public partial class AiTdSessionSpawner : MonoBehaviour
    {
        public static AiTdSessionSpawner Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(AiTdSessionSpawner)) as AiTdSessionSpawner;
                }

                return instance;
            }
        }

        public int GetCurrentWave
        {
            get { return currentWave; }
        }

        public int GetMaxWaves
        {
            get { return waveList.Length;}
        }

        public int TotalLivingBots { get { return totalBots; } }

        public void BotDied()
        {
            totalBots--;
            subWaveTotalBots--;
        }

        IEnumerator Start()
        {
            TdAiGameSession aiSession = GameSession.Instance as TdAiGameSession;

            while (LocalPlayer.Instance == null)
            {
                yield return null;
            }

            assetName = aiSession.MapDefinition.Id + "TD"; //This has to match the file name of the Export

            ReadSpawnerData(assetName);

            waveList = RawData.Waves;

            string testjson = JsonUtility.ToJson(vaves);

            SetupSpawners();

            SetupTdPools();

            AddTdEndZone();

            StartCoroutine(SpawnWaves());

            AiSceneManager.Instance.HasSpawnedAllEntities = true;
        }

        private void ReadSpawnerData(string assetName)
        {
            #if UNITY_EDITOR
            bool useFromComp = false;
            #else
            bool useFromComp = true;
            #endif

            string loadPath = string.Empty;
            if (Application.isEditor || useFromComp)
            {
                loadPath = "ManifestFiles/" + assetName;
            }

            TextAsset manifest = Resources.Load<TextAsset>(loadPath);
            RawData = JsonUtility.FromJson<TDSpawnData>(manifest.text);
        }

        IEnumerator SpawnWaves()
        {
            yield return null;
            currentWave = 0;

            while (GameSession.Instance.CurrentRoundState != RoundState.StateEnum.InProgress) //wait for start of game (in progress), includes 20 second countdown
            {
                yield return new WaitForSeconds(0.5f);
            }

            while (currentWave < waveList.Length)
            {
                SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(GlobalResources.GetGlobalResources().Sounds.WaveGameModeWaveStart, WorldAudioManager.AudioSourceType.GUI, Camera.main.transform);
                SpawnTd(currentWave);

                RoundState state = new RoundState();
                state.NewState = RoundState.StateEnum.InProgress;
                state.SecondsRemaining = 600.0f;

                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundStart(state);

                int waveStartBotCount = totalBots;

                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnWaveStart(currentWave + 1, waveList.Length);

                while (totalBots > 0)
                {
                    PrefabSingletonBehaviour<SessionUIRoot>.Instance.WaveBotCountUpdate(totalBots, waveStartBotCount);
                    yield return new WaitForSeconds(0.25f);
                }

                PrefabSingletonBehaviour<SessionUIRoot>.Instance.WaveBotCountUpdate(totalBots, waveStartBotCount);//needed to make sure wave count is 0 before going into countdowns

                state.NewState = RoundState.StateEnum.Countdown;
                state.SecondsRemaining = 20f;

                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnRoundCountdown(state);

                currentWave++;
                yield return new WaitForSecondsRealtime(20f);
            }
        }

        public void AddTdEndZone()
        {
            if (!FindObjectOfType<Ai_TdEndZone>())
            {
                Instantiate(Resources.Load<GameObject>("Prefabs/AI/TDEndZone"), playerSpawnPoint.transform.position, playerSpawnPoint.transform.rotation);
            }
        }

        void SetupSpawners()
        {
            for(int i = 0; i < 4; i++)
            _aiSpawners.AddRange(GameObject.Find("TDSpawnPoints").GetComponentsInChildren<AiSpawnCluster>());
        }

        /// <summary>
        /// This object pooling is bad, but are only here to test time against actual srtcutre
        /// need make pool more Dynamic, but needed for mockup, better for now then always going via this pool
        /// </summary>
        void SetupTdPools()
        {
            for (int i = 0; i < 16; i++)
            {
                fodderPool.Add(AiSceneManager.Instance.SpawnAgent_ReturnEntity(agentType, Vector3.zero, Quaternion.LookRotation(Vector3.forward), FodderBot, false));
                fodderPool[i].gameObject.SetActive(false);
                AiSceneManager.Instance.UnRegisterEntity(fodderPool[i]);
            }

            for (int i = 0; i < 16; i++)
            {
                fodderGunPool.Add(AiSceneManager.Instance.SpawnAgent_ReturnEntity(agentType, Vector3.zero, Quaternion.LookRotation(Vector3.forward), FodderGunBot, false));
                fodderGunPool[i].gameObject.SetActive(false);
                AiSceneManager.Instance.UnRegisterEntity(fodderGunPool[i]);
            }

            for (int i = 0; i < 16; i++)
            {
                tankPool.Add(AiSceneManager.Instance.SpawnAgent_ReturnEntity(agentType, Vector3.zero, Quaternion.LookRotation(Vector3.forward), TankBot, false));
                tankPool[i].gameObject.SetActive(false);
                AiSceneManager.Instance.UnRegisterEntity(tankPool[i]);
            }


            for (int i = 0; i < 16; i++)
            {
                ninjaPool.Add(AiSceneManager.Instance.SpawnAgent_ReturnEntity(agentType, Vector3.zero, Quaternion.LookRotation(Vector3.forward), NinjaBot, false));
                ninjaPool[i].gameObject.SetActive(false);
                AiSceneManager.Instance.UnRegisterEntity(ninjaPool[i]);
            }

            for (int i = 0; i < 16; i++)
            {
                mummyLauncherPool.Add(AiSceneManager.Instance.SpawnAgent_ReturnEntity(agentType, Vector3.zero, Quaternion.LookRotation(Vector3.forward), MummyLauncherBot, false));
                mummyLauncherPool[i].gameObject.SetActive(false);
                AiSceneManager.Instance.UnRegisterEntity(mummyLauncherPool[i]);
            }

            for (int i = 0; i < 16; i++)
            {
                pumpkingJackPool.Add(AiSceneManager.Instance.SpawnAgent_ReturnEntity(agentType, Vector3.zero, Quaternion.LookRotation(Vector3.forward), PumpkingJackBot, false));
                pumpkingJackPool[i].gameObject.SetActive(false);
                AiSceneManager.Instance.UnRegisterEntity(pumpkingJackPool[i]);
            }

            for (int i = 0; i < 16; i++)
            {
                SuicideZombiePool.Add(AiSceneManager.Instance.SpawnAgent_ReturnEntity(agentType, Vector3.zero, Quaternion.LookRotation(Vector3.forward), SuicideZombieBot, false));
                SuicideZombiePool[i].gameObject.SetActive(false);
                AiSceneManager.Instance.UnRegisterEntity(SuicideZombiePool[i]);
            }
        }

        void ResetBotPoolIds()
        {
            fodderPoolId = 0;
            fodderGunPoolId = 0;
            tankPoolId = 0;
            ninjaPoolId = 0;
            mummyPoolId = 0;
            pumpkingPoolId = 0;
            suicideZombiePoolId = 0;
        }

        void SpawnTd(int wave)
        {
            totalBots = GetTotalBots(wave);
            subWaveTotalBots = 0;
            ResetBotPoolIds();
            subWave = 0;
            StartCoroutine(SpawnSubWave(wave));
        }

        IEnumerator SpawnSubWave(int wave)
        {
            for(int subWave = 0; subWave < waveList[wave].SubWave.Length; subWave++)
            {
                if (waveList[wave].SubWave[subWave].WaitForAllDead)
                {
                    while (AiSceneManager.Instance.LivingEntities.Count > 1)
                    {
                        yield return new WaitForSeconds(1f);
                    }

                    yield return new WaitForSeconds(1f);
                    subWaveTotalBots = GetSubWaveTotalBots(wave, subWave);
                    ResetBotPoolIds();
                }
                else
                {
                    yield return new WaitForSeconds(waveList[wave].SubWave[subWave].WaitForSeconds);
                    subWaveTotalBots = GetSubWaveTotalBots(wave, subWave);
                }

                int runningRoutines = 4;

                StartCoroutine(SpawnBotInCluster(waveList[wave].SubWave[subWave].SpawnArea1, 0, () =>
                {
                    runningRoutines--;
                }));

                StartCoroutine(SpawnBotInCluster(waveList[wave].SubWave[subWave].SpawnArea2, 1, () =>
                {
                    runningRoutines--;
                }));

                StartCoroutine(SpawnBotInCluster(waveList[wave].SubWave[subWave].SpawnArea3, 2, () =>
                {
                    runningRoutines--;
                }));

                StartCoroutine(SpawnBotInCluster(waveList[wave].SubWave[subWave].SpawnArea4, 3, () =>
                {
                    runningRoutines--;
                }));

                while(runningRoutines > 0)
                {
                    yield return 1;
                }
            }

            yield return null;
        }
     
        IEnumerator SpawnBotInCluster(TDWaveEnemies enemies, int cluster, Action onDone)
        {
            List<IEntity> newbotList = new List<IEntity>();
            for (int i = 0; i < enemies.Fodder; i++)
            {
                if (fodderPoolId >= fodderPool.Count)
                {
                    totalBots -= enemies.Fodder - i;
                    break;
                }

                fodderPool[fodderPoolId].gameObject.SetActive(true);
                fodderPool[fodderPoolId].position = GetNextAISpawnLocation(cluster).position;
                AiSceneManager.Instance.RegisterEntity(fodderPool[fodderPoolId]);
                newbotList.Add(fodderPool[fodderPoolId]);
                fodderPoolId++;
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < enemies.FodderGun; i++)
            {
                if (fodderGunPoolId >= fodderGunPool.Count)
                {
                    totalBots -= enemies.FodderGun - i;
                    break;
                }

                fodderGunPool[fodderGunPoolId].gameObject.SetActive(true);
                fodderGunPool[fodderGunPoolId].position = GetNextAISpawnLocation(cluster).position;
                AiSceneManager.Instance.RegisterEntity(fodderGunPool[fodderGunPoolId]);
                newbotList.Add(fodderGunPool[fodderGunPoolId]);
                fodderGunPoolId++;
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < enemies.Tank; i++)
            {
                if (tankPoolId >= tankPool.Count)
                {
                    totalBots -= enemies.Tank - i;
                    break;
                }

                tankPool[tankPoolId].gameObject.SetActive(true);
                tankPool[tankPoolId].position = GetNextAISpawnLocation(cluster).position;
                AiSceneManager.Instance.RegisterEntity(tankPool[tankPoolId]);
                newbotList.Add(tankPool[tankPoolId]);
                tankPoolId++;
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < enemies.Ninja; i++)
            {
                if (ninjaPoolId >= ninjaPool.Count)
                {
                    totalBots -= enemies.Ninja - i;
                    break;
                }

                ninjaPool[ninjaPoolId].gameObject.SetActive(true);
                ninjaPool[ninjaPoolId].position = GetNextAISpawnLocation(cluster).position;
                AiSceneManager.Instance.RegisterEntity(ninjaPool[ninjaPoolId]);
                newbotList.Add(ninjaPool[ninjaPoolId]);
                ninjaPoolId++;
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < enemies.MummyLauncher; i++)
            {
                if (mummyPoolId >= mummyLauncherPool.Count)
                {
                    totalBots -= enemies.MummyLauncher - i;
                    break;
                }

                mummyLauncherPool[mummyPoolId].gameObject.SetActive(true);
                mummyLauncherPool[mummyPoolId].position = GetNextAISpawnLocation(cluster).position;
                AiSceneManager.Instance.RegisterEntity(mummyLauncherPool[mummyPoolId]);
                newbotList.Add(mummyLauncherPool[mummyPoolId]);
                mummyPoolId++;
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < enemies.PumpkingJack; i++)
            {
                if (pumpkingPoolId >= pumpkingJackPool.Count)
                {
                    totalBots -= enemies.PumpkingJack - i;
                    break;
                }

                pumpkingJackPool[pumpkingPoolId].gameObject.SetActive(true);
                pumpkingJackPool[pumpkingPoolId].position = GetNextAISpawnLocation(cluster).position;
                AiSceneManager.Instance.RegisterEntity(pumpkingJackPool[pumpkingPoolId]);
                newbotList.Add(pumpkingJackPool[pumpkingPoolId]);
                pumpkingPoolId++;
                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < enemies.SuicideZombie; i++)
            {
                if (suicideZombiePoolId >= SuicideZombiePool.Count)
                {
                    totalBots -= enemies.SuicideZombie - i;
                    break;
                }

                SuicideZombiePool[suicideZombiePoolId].gameObject.SetActive(true);
                SuicideZombiePool[suicideZombiePoolId].position = GetNextAISpawnLocation(cluster).position;
                AiSceneManager.Instance.RegisterEntity(SuicideZombiePool[suicideZombiePoolId]);
                newbotList.Add(SuicideZombiePool[suicideZombiePoolId]);
                suicideZombiePoolId++; 
                yield return new WaitForSeconds(0.1f);
            }

            if (GameSession.Instance.CurrentRoundState == RoundState.StateEnum.InProgress)
            {
                StartNewBots(newbotList);
            }
            if (onDone != null)
            {
                onDone();
            }

            yield return null;
        }

        public int GetSubWaveTotalBots(int wave, int subWave)
        {
            int eCount = 0;

            eCount = AiSceneManager.Instance.LivingEntities.Count - 1; //removes player from count

            eCount += waveList[wave].SubWave[subWave].SpawnArea1.Fodder;
            eCount += waveList[wave].SubWave[subWave].SpawnArea1.FodderGun;
            eCount += waveList[wave].SubWave[subWave].SpawnArea1.Tank;
            eCount += waveList[wave].SubWave[subWave].SpawnArea1.Ninja;
            eCount += waveList[wave].SubWave[subWave].SpawnArea1.MummyLauncher;
            eCount += waveList[wave].SubWave[subWave].SpawnArea1.PumpkingJack;
            eCount += waveList[wave].SubWave[subWave].SpawnArea1.SuicideZombie;

            eCount += waveList[wave].SubWave[subWave].SpawnArea2.Fodder;
            eCount += waveList[wave].SubWave[subWave].SpawnArea2.FodderGun;
            eCount += waveList[wave].SubWave[subWave].SpawnArea2.Tank;
            eCount += waveList[wave].SubWave[subWave].SpawnArea2.Ninja;
            eCount += waveList[wave].SubWave[subWave].SpawnArea2.MummyLauncher;
            eCount += waveList[wave].SubWave[subWave].SpawnArea2.PumpkingJack;
            eCount += waveList[wave].SubWave[subWave].SpawnArea2.SuicideZombie;

            eCount += waveList[wave].SubWave[subWave].SpawnArea3.Fodder;
            eCount += waveList[wave].SubWave[subWave].SpawnArea3.FodderGun;
            eCount += waveList[wave].SubWave[subWave].SpawnArea3.Tank;
            eCount += waveList[wave].SubWave[subWave].SpawnArea3.Ninja;
            eCount += waveList[wave].SubWave[subWave].SpawnArea3.MummyLauncher;
            eCount += waveList[wave].SubWave[subWave].SpawnArea3.PumpkingJack;
            eCount += waveList[wave].SubWave[subWave].SpawnArea3.SuicideZombie;

            eCount += waveList[wave].SubWave[subWave].SpawnArea4.Fodder;
            eCount += waveList[wave].SubWave[subWave].SpawnArea4.FodderGun;
            eCount += waveList[wave].SubWave[subWave].SpawnArea4.Tank;
            eCount += waveList[wave].SubWave[subWave].SpawnArea4.Ninja;
            eCount += waveList[wave].SubWave[subWave].SpawnArea4.MummyLauncher;
            eCount += waveList[wave].SubWave[subWave].SpawnArea4.PumpkingJack;
            eCount += waveList[wave].SubWave[subWave].SpawnArea4.SuicideZombie;

            return eCount;

        }

        public int GetTotalBots(int wave)
        {
            int eCount = 0;
            for(int subWave = 0; subWave < waveList[wave].SubWave.Length; subWave++)
            {
                eCount += waveList[wave].SubWave[subWave].SpawnArea1.Fodder;
                eCount += waveList[wave].SubWave[subWave].SpawnArea1.FodderGun;
                eCount += waveList[wave].SubWave[subWave].SpawnArea1.Tank;
                eCount += waveList[wave].SubWave[subWave].SpawnArea1.Ninja;
                eCount += waveList[wave].SubWave[subWave].SpawnArea1.MummyLauncher;
                eCount += waveList[wave].SubWave[subWave].SpawnArea1.PumpkingJack;
                eCount += waveList[wave].SubWave[subWave].SpawnArea1.SuicideZombie;

                eCount += waveList[wave].SubWave[subWave].SpawnArea2.Fodder;
                eCount += waveList[wave].SubWave[subWave].SpawnArea2.FodderGun;
                eCount += waveList[wave].SubWave[subWave].SpawnArea2.Tank;
                eCount += waveList[wave].SubWave[subWave].SpawnArea2.Ninja;
                eCount += waveList[wave].SubWave[subWave].SpawnArea2.MummyLauncher;
                eCount += waveList[wave].SubWave[subWave].SpawnArea2.PumpkingJack;
                eCount += waveList[wave].SubWave[subWave].SpawnArea2.SuicideZombie;

                eCount += waveList[wave].SubWave[subWave].SpawnArea3.Fodder;
                eCount += waveList[wave].SubWave[subWave].SpawnArea3.FodderGun;
                eCount += waveList[wave].SubWave[subWave].SpawnArea3.Tank;
                eCount += waveList[wave].SubWave[subWave].SpawnArea3.Ninja;
                eCount += waveList[wave].SubWave[subWave].SpawnArea3.MummyLauncher;
                eCount += waveList[wave].SubWave[subWave].SpawnArea3.PumpkingJack;
                eCount += waveList[wave].SubWave[subWave].SpawnArea3.SuicideZombie;

                eCount += waveList[wave].SubWave[subWave].SpawnArea4.Fodder;
                eCount += waveList[wave].SubWave[subWave].SpawnArea4.FodderGun;
                eCount += waveList[wave].SubWave[subWave].SpawnArea4.Tank;
                eCount += waveList[wave].SubWave[subWave].SpawnArea4.Ninja;
                eCount += waveList[wave].SubWave[subWave].SpawnArea4.MummyLauncher;
                eCount += waveList[wave].SubWave[subWave].SpawnArea4.PumpkingJack;
                eCount += waveList[wave].SubWave[subWave].SpawnArea4.SuicideZombie;
            }

            return eCount;
        }

        public Transform GetNextAISpawnLocation(int cluster)
        {
            int spawnWeight = UnityEngine.Random.Range(0, _aiSpawners[cluster].spawnPoints.Count);

            return _aiSpawners[cluster].spawnPoints[spawnWeight];
        }

        public SO_PlayerSpawn GetPlayerSpawnLocation()
        {
            return playerSpawnPoint;
        }

        public void StartNewBots(List<IEntity> newBotsList)
        {
            AiBot newBot = null;
            for (int i=0;  i< newBotsList.Count; i++)
            {
                newBot = newBotsList[i].gameObject.GetComponent<AiBot>();
                newBot.OnRoundStart();
            }
        }
    }
}
