using System;

[Serializable]
public class PurchaseItemDefinition
{
	public string Id { get; set; }
	public string Name { get; set; }
	public int NumCredits { get; set; }
	/// <summary>
	/// Price is a float; CurrencyLabel holds its currency separately.
	/// </summary>
	public float Price { get; set; }
	public string CurrencyLabel { get; set; }
	public bool DisplayOnCreditsDialog { get; set; }
}
