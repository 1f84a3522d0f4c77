public enum AiGamePlay_EntityType
{
	Local,
}
