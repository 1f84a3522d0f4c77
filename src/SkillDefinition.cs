using System;
using System.Collections.Generic;

[Serializable]
public class SkillDefinition
{
	public short Id { get; set; }
	public List<Augment> Augments { get; set; }

	/// <summary>
	/// A new definition starts with an empty Augments list rather than null.
	/// </summary>
	public SkillDefinition()
	{
		Augments = new List<Augment>();
	}
}
