using UnityEngine;
using ZALDATEC;

public partial class Ai_MovingPlatform
{
	public SO_MovingPlatform _platform;
	public AiBot bot;
}
