using UnityEngine;
using System;

public partial class SO_ServerSyncedAnimation
{
	public AnimationSyncAction[] Actions;
	public float lastTime;
	public string startingAnimationName;

	public partial class AnimationSyncAction
	{
		public AnimationClip Anim;
		public string StartAnimationAt;
		public string EndAnimationAt;
		public float StartAnimationSeconds;
		public float AnimationDurationSeconds;
	}
}
