using System;

namespace Twitch
{
	/// <summary>
	/// Static map data, looked up by Id through GlobalGameData.GetMapByID.
	/// </summary>
	[Serializable]
	public class MapDefinition
	{
		public string Id { get; set; }
		public string DisplayName { get; set; }
		public string IconImage { get; set; }
		public string PortraitImage { get; set; }
		public string InGameMapImage { get; set; }
		public string MinimapBounds { get; set; }
		public bool SupportsDM { get; set; }
		public bool SupportsTDM { get; set; }
		public bool SupportsCTF { get; set; }
		public bool SupportsDomination { get; set; }
		public bool AvailableForMatchmaking { get; set; }
	}
}
