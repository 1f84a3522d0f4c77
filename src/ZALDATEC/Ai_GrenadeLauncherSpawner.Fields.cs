using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class Ai_GrenadeLauncherSpawner
	{
		public ItemType _itemType;
		public SO_GrenadeLauncher spawner;
	}
}
