/*
 * Every frame, finds all cameras in the scene and gives each one this component's per-layer cull
 * distances.
 */
using System;
using UnityEngine;

[Serializable]
public partial class DistanceCulling : MonoBehaviour
{
	private void Update()
	{
		Camera[] array = (Camera[])UnityEngine.Object.FindObjectsOfType(typeof(Camera));
		foreach (Camera camera in array)
		{
			camera.layerCullDistances = this.Layer;
		}
	}
}
