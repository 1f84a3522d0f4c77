using UnityEngine;

public partial class Shop
{
	public string ComingSoonImageName;
}
