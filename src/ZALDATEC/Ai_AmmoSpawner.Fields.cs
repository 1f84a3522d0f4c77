using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class Ai_AmmoSpawner
	{
		public ItemType _itemType;
		public GameObject imposterGameObject;
		public SO_AmmoSpawner spawner;
	}
}
