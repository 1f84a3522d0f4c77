using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class Ai_BuffPowerupSpawner
	{
		public ItemType _itemType;
		public GameObject imposterGameObject;
		public SO_BuffPowerupSpawner spawner;
	}
}
