using System.Collections;
using IxroNix;
using UnityEngine;

public partial class MagmaAnimation
{
	public System.Collections.Generic.IList<AudioClip> audioClips;
	public float inTime;
	public float lightAmplitude;
	public float lightFrequency;
	public float outTime;
}
