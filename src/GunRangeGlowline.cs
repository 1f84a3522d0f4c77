/*
 * Fades a glow line in or out by moving its own material copy's _DissolveSlider toward 0 to show
 * or 1 to hide, at two units per second. It disables itself once the target is reached.
 */
using UnityEngine;

public partial class GunRangeGlowline : MonoBehaviour
{
	public void Init()
	{
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		dissolvingMaterial = new Material(renderer.sharedMaterial); //create a new instance of our material
		dissolvingMaterial.SetFloat("_DissolveSlider", CurrentDissolve);
		renderer.sharedMaterial = dissolvingMaterial;
	}

	public void SetVisible(bool visible)
	{
		enabled = true;
		DissolveTarget = visible ? 0 : 1;
	}

	void Update()
	{
		if (DissolveTarget != CurrentDissolve)
		{
			CurrentDissolve = Mathf.Clamp(CurrentDissolve + 2 * Time.deltaTime * (DissolveTarget == 0 ? -1 : 1), 0, 1);
			dissolvingMaterial.SetFloat("_DissolveSlider", CurrentDissolve);
		}
		else
		{
			this.enabled = false;
		}
	}

	void OnDestroy()
	{
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		// Destroys the per-instance material copy made in Init.
		Destroy(renderer.sharedMaterial);
	}
}
