using System;
using System.Collections.Generic;
using Twitch;

[Serializable]
public class MarketplaceItemDefinition
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public List<GameItemTagCodes> Tags { get; set; }
	public int CoinCost { get; set; }
	public int CreditCost { get; set; }
	public int GXPCost { get; set; }
	public int Tier { get; set; }
	public bool ShowInMarketplace { get; set; }
	public string TileImage { get; set; }
	public string PortraitImage { get; set; }

	public MarketplaceItemDefinition()
	{
		// Tags starts as an empty list, so a freshly built definition has no null tag list.
		Tags = new List<GameItemTagCodes>();
	}
}
