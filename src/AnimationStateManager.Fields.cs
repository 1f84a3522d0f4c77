using System;
using UnityEngine;

public partial class AnimationStateManager
{
	public System.Collections.Generic.List<Animation> components;
	public Animation currentAnimation;
	public AnimState currentState;
	public System.Collections.Generic.List<AnimState> stateArray;
	public float timeStateBegan;
}
