using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZALDATEC;

public partial class Ai_JumpPad
{
	public SO_JumpPad _jumpPad;
	public AiBot bot;
	public NavMeshLink navMeshLink;
}
