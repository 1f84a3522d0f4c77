using System.Collections.Generic;
using Photon;
using Twitch;
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
	public partial class BotPlayerContext
	{
		public AiBot bot;
	}
}
