using UnityEngine;

/// <summary>
/// The content of a pwn bundle: the taunt animation and its sound.
/// </summary>
public class PwnResource : MonoBehaviour
{
	public string PwnId;
	public AnimationClip PwnAnimation;
	public bool LoopAnimation;
	public AudioItem PwnSound;
}
