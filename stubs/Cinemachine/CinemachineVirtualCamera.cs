// Stand-in for Cinemachine's virtual cameras: plain components switched on and off by the game; no camera blending.
using UnityEngine;

namespace Cinemachine
{
	public class CinemachineVirtualCameraBase : MonoBehaviour
	{
	}

	public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
	{
	}
}
