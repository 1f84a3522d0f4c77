using System;

[Serializable]
public class BoosterDefinition : MarketplaceItemDefinition
{
}
