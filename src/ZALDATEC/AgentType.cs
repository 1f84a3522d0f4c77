namespace ZALDATEC
{
	public enum AgentType
	{
		Bot,
	}
}
