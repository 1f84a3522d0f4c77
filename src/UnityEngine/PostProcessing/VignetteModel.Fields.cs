using UnityEngine.Serialization;

namespace UnityEngine.PostProcessing
{
	public partial class VignetteModel
	{
		public UserLutModel.Settings Settings;
	}
}
