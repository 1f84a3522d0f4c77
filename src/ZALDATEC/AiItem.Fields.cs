using UnityEngine;
using UnityEngine.AI;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class AiItem
	{
		public float _distanceAddition;
		public bool _hasTimer;
		public bool _isActive;
		public ItemType _itemType;
		public float _lastPickupTime;
		public float _respawnTime;
		public float _timeUntilRespawn;
		public MinimapObject minimapObject;
		public float respawnTimer;
	}
}
