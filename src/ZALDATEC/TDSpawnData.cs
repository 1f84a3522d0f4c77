/*
 * Serializable spawn schedule data. TDSpawnData holds waves, and each wave holds sub-waves. Each
 * sub-wave pairs a wait rule (WaitForAllDead, WaitForSeconds) with per-type enemy counts for four
 * spawn areas.
 */
namespace ZALDATEC
{
	[System.Serializable]
	public class TDSpawnData
	{
		public TDWave[] Waves;
	}
	[System.Serializable]
	public class TDWave
	{
		public TDSubWave[] SubWave;
	}
	[System.Serializable]
	public class TDSubWave
	{
		public bool WaitForAllDead;
		public float WaitForSeconds;
		
		public TDWaveEnemies SpawnArea1;
		public TDWaveEnemies SpawnArea2;
		public TDWaveEnemies SpawnArea3;
		public TDWaveEnemies SpawnArea4;

	}
	[System.Serializable]
	public class TDWaveEnemies
	{
		public int Fodder;
		public int FodderGun;
		public int Tank;
		public int Ninja;
		public int MummyLauncher;
		public int PumpkingJack;
		public int SuicideZombie;
		
		/// <summary>
		/// Sets every enemy count to 0 explicitly.
		/// </summary>
		public TDWaveEnemies()
		{
			this.Fodder = 0;
			
			this.FodderGun = 0;
			
			this.Tank = 0;
			
			this.Ninja = 0;
			
			this.MummyLauncher = 0;
            this.PumpkingJack = 0;

            this.SuicideZombie = 0;

        }
	}
	
}
