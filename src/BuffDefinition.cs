using System;
using System.Collections.Generic;

[Serializable]
public class BuffDefinition
{
	public short Id { get; set; }
	public string DisplayName { get; set; }
	public List<Augment> Augments { get; set; }
	public List<BuffVisualEffects> VisualEffects { get; set; }

	/// <summary>
	/// The lists start empty rather than null.
	/// </summary>
	public BuffDefinition()
	{
		Augments = new List<Augment>();
		VisualEffects = new List<BuffVisualEffects>();
	}
}
