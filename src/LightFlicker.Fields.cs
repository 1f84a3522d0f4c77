using UnityEngine;

public partial class LightFlicker
{
	public bool flickerOn;
	public float secondsTillNextFlicker;
}
