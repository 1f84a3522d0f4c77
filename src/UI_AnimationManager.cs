using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Drives float fields or properties toward a target value by reflection; FixedUpdate must be
/// called each fixed step.
/// </summary>
public class UI_AnimationManager
{
	/// <summary>
	/// One running tween; a negative secondsElapsed is the remaining delay before it starts.
	/// </summary>
	private class TweenParams
	{
		public object Target;
		public float Start;
		public float End;
		public float seconds;
		public float secondsElapsed;
        public AnimationCurve curve;
		public MemberInfo Member;
	}

	/// <summary>
	/// At most one entry per target and member, enforced by GetTweenParams.
	/// </summary>
	private List<TweenParams> activeTweens = new List<TweenParams>();
	/// <summary>
	/// Finished tweens are gathered here and removed after the loop, since a list cannot change
	/// during foreach.
	/// </summary>
	private List<TweenParams> inactiveTweens = new List<TweenParams>();

	private static readonly AnimationCurve LINEAR = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public void Tween( object target, string memeberName, float end, float seconds)
	{
		Tween(target, memeberName, end, seconds, LINEAR, 0);
    }

    public void Tween(object target, string memberName, float end, float seconds, AnimationCurve curve)
    {
        Tween(target, memberName, end, seconds, curve, 0);
    }

    public void Tween(object target, string memberName, float end, float seconds, AnimationCurve curve, float delaySeconds)
    {
        // Takes the first public member with that name; the member must hold a float or the cast
        // throws.
        MemberInfo member = target.GetType().GetMember(memberName)[0];
        float start = 0;
        if (member is FieldInfo)
            start = (float)((FieldInfo)member).GetValue(target);
        if (member is PropertyInfo)
            start = (float)((PropertyInfo)member).GetValue(target, null);

        // If they're the same, stop any running tween and do nothing more.
        if (start == end)
        {
            // Nothing to animate, and a running tween toward another value would otherwise keep
            // moving it.
            KillTween(target, memberName);
            return;
        }

        // Reuses an existing tween on the same member, so a new call retargets from the current
        // value instead of stacking.
        TweenParams tweenParams = GetTweenParams(target, member);
        tweenParams.Start = start;
        tweenParams.End = end;
        tweenParams.seconds = seconds;
        // Delay is stored as negative elapsed time, e.g. 0.5 s delay starts at -0.5.
        tweenParams.secondsElapsed = delaySeconds * -1;
        tweenParams.curve = curve;
    }

	private TweenParams GetTweenParams(object target, MemberInfo memberInfo)
	{
		foreach (TweenParams tweenParams in activeTweens)
		{
			// Match is by reference on the target and by member identity.
			if (tweenParams.Target == target && tweenParams.Member == memberInfo)
				return tweenParams;
		}

		TweenParams tp = new TweenParams();
		tp.Target = target;
		tp.Member = memberInfo;
		activeTweens.Add(tp);
		return tp;
	}

	/**
	 * Stops any active tween on the object's member 'propertyName'
	 * if propertyName is null, stop any active tween on the object period
	 */
	public void KillTween(object objectToRemove, string propertyName)
	{
		// A null target is logged and ignored.
		if (objectToRemove == null)
		{
			Debug.LogError("UI_AnimationManager::KillTween() - Object to kill tween is null.  Property: "+propertyName);
			return;
		}

		MemberInfo minfo = null;

		// if they want to kill a specific property
		if (propertyName != null)
		{
			// The member must exist; GetMember returning nothing makes the index throw.
			minfo = objectToRemove.GetType().GetMember(propertyName)[0];
		}

		for (int i = activeTweens.Count - 1; i >= 0; i--)
		{
			TweenParams tweenParams = activeTweens[i];
			if (tweenParams.Target == objectToRemove)
			{
				if (minfo == null || tweenParams.Member == minfo)
				{
					// Walking backwards lets every match be removed while the list changes.
					activeTweens.RemoveAt(i);
				}					
			}
		}
	}

	/**
	 * convenience function to kill all tweens on the object
	 */
	public void KillTween(object objectToRemove)
	{
		KillTween(objectToRemove, null);
	}

	// move tweens along
	public void FixedUpdate()
	{
		// Each step writes the current value, then advances time by the fixed step.
		foreach (TweenParams tweenParams in activeTweens)
		{
			// A tween past its duration is queued for removal but still writes once more, clamped
			// to the end value.
			if (tweenParams.secondsElapsed > tweenParams.seconds)
			{
				// Set this tween to be removed, but DO NOT remove it from the 
				// sequence in this loop because it's bad neighbor policy.
                inactiveTweens.Add(tweenParams);
            }

            // Only negative durations take this branch; a delay via negative secondsElapsed still
            // falls through to the lerp below.
            if (tweenParams.seconds < 0)
            {
                // delaying the tween
                tweenParams.secondsElapsed += Time.fixedDeltaTime;
                continue;
            }

			// Example: 0.25 s into a 1 s tween gives 0.25 before the curve is applied.
			float lerp = tweenParams.secondsElapsed / tweenParams.seconds;
			
			// keep things clamped
			lerp = Mathf.Min(lerp, 1.0f);

			// Negative lerp during a delay is passed to the curve as is; only the upper end is
			// clamped.
			float lerpValue = tweenParams.curve.Evaluate(lerp);

            // find the difference between the end- and start-values.
			float distance = tweenParams.End - tweenParams.Start;

            // apply the curve to that distance.
			float curvedDistance = tweenParams.Start + distance * lerpValue;

            // figure out whether we're setting a field or a property
		    if (tweenParams.Member is FieldInfo)
		    {
		        FieldInfo fi = (FieldInfo)tweenParams.Member;
                fi.SetValue(tweenParams.Target, curvedDistance);
            }
            if (tweenParams.Member is PropertyInfo)
            {
                PropertyInfo pi = (PropertyInfo)tweenParams.Member;
                pi.SetValue(tweenParams.Target, curvedDistance, null);
            }

            // Time advances after the write, so the first frame of a new tween writes the start
            // value.
            tweenParams.secondsElapsed += Time.fixedDeltaTime;
		}

		// remove any tweens that are no longer active
		foreach (TweenParams tweenParams in inactiveTweens)
		{
			activeTweens.Remove(tweenParams);
		}

		inactiveTweens.Clear();
	}
}
