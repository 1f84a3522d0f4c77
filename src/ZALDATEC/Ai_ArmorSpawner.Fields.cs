using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class Ai_ArmorSpawner
	{
		public ItemType _itemType;
		public GameObject imposterGameObject;
		public SO_ArmorSpawner spawner;
	}
}
