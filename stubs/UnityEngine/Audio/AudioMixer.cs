// Stand-in for UnityEngine.Audio (engine): a mixer keeps its groups and the values set on its exposed parameters; nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		[SerializeField] internal AudioMixerGroup[] m_Groups = new AudioMixerGroup[0];
		readonly Dictionary<string, float> m_values = new Dictionary<string, float>();

		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			List<AudioMixerGroup> found = new List<AudioMixerGroup>();
			foreach (AudioMixerGroup g in m_Groups)
				if (g != null && (string.IsNullOrEmpty(subPath) || g.name.Contains(subPath))) found.Add(g);
			return found.ToArray();
		}
		public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return m_values.TryGetValue(name, out value); }
	}

	public class AudioMixerGroup : Object
	{
		[SerializeField] internal AudioMixer m_AudioMixer;

		// A group loaded without its mixer gets one holding just itself.
		public AudioMixer audioMixer
		{
			get
			{
				if (m_AudioMixer == null) { m_AudioMixer = new AudioMixer(); m_AudioMixer.name = name; m_AudioMixer.m_Groups = new[] { this }; }
				return m_AudioMixer;
			}
		}
	}
}
