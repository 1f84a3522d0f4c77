/*
 * Serves as the Apex AI context for one bot, holding the bot together with lists of weapons,
 * friends, items by kind, positions, location visits and threats. The constructor creates every
 * collection empty, so reasoning code can iterate them without null checks. The setters are
 * private, so outside code can change the contents of each collection but cannot swap in a new
 * one.
 */
using System.Collections.Generic;
using Photon;
using Twitch;
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public sealed partial class BotPlayerContext : Apex.AI.IAIContext
	{
		public BotPlayerContext(AiBot entity)
		{
			bot = entity;
			weaponsInfo			= new List<LocalBotWeapon_AiInfo>();
			friends 			= new List<ILivingEntity>();
			sampledPositions 	= new List<Vector3>();
			items				= new List<IItem>();
			items_health 		= new List<IItem>();
			items_armor			= new List<IItem>();
			items_ammo 			= new List<IItem>();
			staticPositions 	= new List<Vector3>();
			items_location 		= new List<IItem>();
			location_visits 	= new List<int>();
			list_threats_all 	= new List<AiGamePlay_ThreatData>();
			dict_threats_all 	= new Dictionary<int, AiGamePlay_ThreatData>();
		}

		public List<LocalBotWeapon_AiInfo> weaponsInfo { get; private set; }
		public List<ILivingEntity> friends { get; private set; }

		public List<IItem>	items { get; private set; }
		public List<IItem>	items_health { get; private set; }
		public List<IItem>	items_armor { get; private set; }
		public List<IItem>	items_ammo { get; private set; }


		public List<int>	location_visits { get; private set; }
		public List<IItem>	items_location { get; private set; }

		public List<Vector3>staticPositions { get; private set; }
		public List<Vector3>sampledPositions { get; private set; }

		/// <summary>
		/// Threat records are held both in a list and in a dictionary keyed by int, and both start
		/// empty.
		/// </summary>
		public List<AiGamePlay_ThreatData>list_threats_all { get; private set; }
		public Dictionary<int, AiGamePlay_ThreatData> dict_threats_all { get; private set; }
	}
}
