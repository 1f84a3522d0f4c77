using UnityEngine;

/// <summary>
/// Uses unscaled real time, so the wait still ends while Time.timeScale is 0.
/// </summary>
public class WaitForRealSeconds : CustomYieldInstruction
{
	private readonly float endTime;

	public WaitForRealSeconds(float seconds)
	{
		// The end time is fixed at construction, so time before the yield counts too; zero or
		// negative seconds never wait.
		endTime = Time.realtimeSinceStartup + seconds;
	}

	public override bool keepWaiting
	{
		get { return Time.realtimeSinceStartup < endTime; }
	}
}
