using System;
using UnityEngine;

public partial class AnimationStateManager
{
	public Animation[] components;
	public Animation currentAnimation;
	public AnimState currentState;
	public AnimState[] stateArray;
	public float timeStateBegan;
}
