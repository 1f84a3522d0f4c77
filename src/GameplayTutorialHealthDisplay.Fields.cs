using UnityEngine;

public partial class GameplayTutorialHealthDisplay
{
	public float barWidth;
}
