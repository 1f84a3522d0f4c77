using UnityEngine.Serialization;

namespace UnityEngine.PostProcessing
{
	public partial class VignetteModel
	{
		/// <summary>
		/// A struct, so every assignment copies it; instances never share state.
		/// </summary>
		[System.Serializable]
		public struct Settings
		{
			/// <summary>
			/// Builds a fresh all-default value on each read, so the value can't be altered through
			/// this property.
			/// </summary>
			public static Settings defaultSettings
			{
				get { return new Settings(); }
			}
		}

		/// <summary>
		/// Serialized under the name m_Settings; renaming the field drops saved values unless
		/// FormerlySerializedAs is added.
		/// </summary>
		[SerializeField]
		private Settings m_Settings = Settings.defaultSettings;
	}
}
