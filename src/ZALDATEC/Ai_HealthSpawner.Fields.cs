using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class Ai_HealthSpawner
	{
		public ItemType _itemType;
		public GameObject imposterGameObject;
		public SO_HealthSpawner spawner;
	}
}
