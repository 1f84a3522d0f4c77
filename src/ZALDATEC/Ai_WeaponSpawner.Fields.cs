using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class Ai_WeaponSpawner
	{
		public ItemType _itemType;
		public SO_WeaponSpawner spawner;
	}
}
