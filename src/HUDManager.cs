/*
 * Collects the HUDBase components on this object at Start, then each frame lets each one switch
 * its instance on or off.
 */
using UnityEngine;

public partial class HUDManager : MonoBehaviour {

	private void Start()
	{
		huds = GetComponents<HUDBase>();
		DetermineActiveHUDs();
	}

	private void Update()
	{
		DetermineActiveHUDs();

	}

	private void DetermineActiveHUDs()
	{
		for(int i = 0; i < huds.Length; ++i) {
			HUDBase hud = huds[i];
			hud.UpdateActiveState();
		}
	}

	
}
