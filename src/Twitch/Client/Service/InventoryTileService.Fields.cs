using System.Linq;
using System.Collections.Generic;
using System;
using Twitch;
using Twitch.DataContracts.Profile;
using System.Collections;
using UnityEngine;

namespace Twitch.Client.Service
{
	public partial class InventoryTileService
	{
		protected partial class TileStack
		{
			public Stack<LoadoutTile> Tiles;
		}

		/// <summary>
		/// A stack, so the empty tile pushed last is the next one popped.
		/// </summary>
		public Stack<LoadoutTileEmpty> emptyTiles;
	}
}
