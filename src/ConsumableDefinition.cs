using System;

[Serializable]
public class ConsumableDefinition
{
	public string Id { get; set; }
	public ConsumableOnUseActions OnUseAction { get; set; }
	public string OnUseActionParam1 { get; set; }
}
