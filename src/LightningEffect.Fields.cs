using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LightningEffect
{
	public ParticleSystem particleSys;
	/// <summary>
	/// Created at declaration, so it is non-null unless reassigned.
	/// </summary>
	public SecondsRange lightningDelay = new SecondsRange();
	public List<ThresholdLevel> LightningThresholdLevels = new List<ThresholdLevel>();
	public List<LightningAudioSet> lightningAudioList = new List<LightningAudioSet>();

	/// <summary>
	/// Marked Serializable so Unity can serialize it as a nested field.
	/// </summary>
	[Serializable]
	public class SecondsRange
	{
		public float minSeconds;
		public float maxSeconds;
	}

	[Serializable]
	public class ThresholdLevel
	{
		public float minValue;
		public float maxValue;
	}

	[Serializable]
	public class LightningAudioSet
	{
		public List<AudioClip> lightningAudioList = new List<AudioClip>();
	}
}
