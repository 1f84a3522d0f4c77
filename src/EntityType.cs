/// <summary>
/// Values follow declaration order, so Agent is 0 and the default.
/// </summary>
public enum EntityType
{
	Agent,
	Human,
	Item,
	LivingEntity,
	Player,
}
