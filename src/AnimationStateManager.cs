/*
 * Keeps a list of named animation states and drives every Animation in `components` from them at
 * once. `Awake` registers each state's clips on all components and applies the state's layer,
 * blend mode, wrap mode and mixing transform. `SetState` and `StopState` look a state up by name,
 * then crossfade or stop its selected clip on every component and raise the matching event.
 * `SetState` also records the start time that `TimeInState` measures from.
 */
using System;
using UnityEngine;

public partial class AnimationStateManager : MonoBehaviour
{
	public event Action<string> OnSetState;

	public event Action<string> OnStopState;

	public float TimeInState
	{
		get
		{
			// Measured from the last `SetState` that found its state; an unknown name there leaves
			// the start time unchanged.
			return Time.time - this.timeStateBegan;
		}
	}

	public Animation Anim
	{
		get
		{
			// The first component is the one exposed here, while `SetState` leaves
			// `currentAnimation` on the last one.
			return this.components[0];
		}
	}

	protected virtual void Awake()
	{
		foreach (AnimState stateData in this.stateArray)
		{
			// Passing the state's own array makes old and new the same reference, so this only
			// adds and configures clips and removes nothing.
			this.SetClipsOnState(stateData, stateData.clips);
		}
	}

	public void SetClipsOnState(AnimState stateData, AnimationClip[] clips)
	{
		// Captured before the loop, so on every component the old array is still compared against
		// the new one, even after `stateData.clips` has been replaced on the first pass.
		AnimationClip[] oldClips = stateData.clips;
		foreach (Animation animation in this.components)
		{
			if (oldClips != clips)
			{
				for (int i = oldClips.Length - 1; i >= 0; i--)
				{
					// Clips are compared slot by slot, and an old clip is removed only if the
					// component still holds a clip under its name.
					if (oldClips[i] != clips[i] && animation.GetClip(oldClips[i].name) != null)
					{
						animation.RemoveClip(oldClips[i]);
					}
				}

				stateData.clips = clips;
			}
			if (stateData.clips != null)
			{
				foreach (AnimationClip animationClip in stateData.clips)
				{
					if (!(animationClip == null))
					{
						// Clips are registered under their own names, which is how `GetState`,
						// `SetState` and `StopState` find them later; a clip that is already
						// present is not re-added but is still reconfigured.
						if (animation.GetClip(animationClip.name) == null)
						{
							animation.AddClip(animationClip, animationClip.name);
						}
						AnimationState animationState = animation[animationClip.name];
						animationState.blendMode = stateData.blendMode;
						animationState.layer = stateData.layer;
						animationState.wrapMode = stateData.wrapMode;
						if (stateData.mixingTransform != null)
						{
							animationState.AddMixingTransform(stateData.mixingTransform);
						}
					}
				}
			}
		}
	}

	public AnimationState[] GetState(string stateName)
	{
		AnimState stateData = this.GetStateData(stateName);
		if (stateData == null)
		{
			return null;
		}
		AnimationState[] array = new AnimationState[this.components.Length];
		for (int i = 0; i < this.components.Length; i++)
		{
			Animation animation = this.components[i];
			array[i] = animation[stateData.SelectedClip.name];
		}
		return array;
	}

	public void SetState(string stateName)
	{
		AnimState stateData = this.GetStateData(stateName);
		if (stateData == null)
		{
			return;
		}
		this.currentState = stateData;
		this.timeStateBegan = Time.time;
		foreach (Animation animation in this.components)
		{
			AnimationState animationState = animation[stateData.SelectedClip.name];
			// With `selfInterruptMode` 0, a clip that has already advanced is stopped first, which
			// rewinds it so the crossfade starts it from the beginning instead of continuing it.
			if (animationState.time > 0f && stateData.selfInterruptMode == 0)
			{
				animation.Stop(animationState.name);
			}
			animation.CrossFade(animationState.name, stateData.crossFadeSpeed, stateData.playMode);
			this.currentAnimation = animation;
		}
		if (this.OnSetState != null)
		{
			// Fires once, after every component has crossfaded; an unknown state name never
			// reaches this point.
			this.OnSetState(stateName);
		}
	}

	public void SetStateAndRandomizeClip(string stateName)
	{
		AnimState stateData = this.GetStateData(stateName);
		if (stateData == null)
		{
			return;
		}
		// Changes the state's selected clip before `SetState` looks the state up again and plays
		// that clip.
		stateData.RandomizeSelectedClip();
		this.SetState(stateName);
	}

	public void StopState(string stateName)
	{
		AnimState stateData = this.GetStateData(stateName);
		if (stateData == null)
		{
			return;
		}
		foreach (Animation animation in this.components)
		{
			// Stops whichever clip is selected now, so it must still be the clip that `SetState`
			// played.
			animation.Stop(stateData.SelectedClip.name);
		}
		if (this.OnStopState != null)
		{
			this.OnStopState(stateName);
		}
	}

	public AnimState GetStateData(string stateName)
	{
		for (int i = 0; i < this.stateArray.Length; i++)
		{
			// Names are compared exactly and the first match wins, so a duplicate name later in
			// the array is never returned.
			if (this.stateArray[i].name == stateName)
			{
				return this.stateArray[i];
			}
		}
		Debug.LogWarning("Attempt to retrieve animation state data failed for the state " + stateName);
		return null;
	}

	public void SelectAnimationsByTag(string animationTag)
	{
		foreach (AnimState animState in this.stateArray)
		{
			// The index is reset first, so a state with no matching clip falls back to its first
			// clip; with clips "run_a" and "run_b" and the tag "b", the index becomes 1.
			animState.SelectedClipIndex = 0;
			for (int j = 0; j < animState.clips.Length; j++)
			{
				string name = animState.clips[j].name;
				if (name.Contains(animationTag))
				{
					animState.SelectedClipIndex = j;
					break;
				}
			}
		}
	}
}
