/*
 * Creates and destroys a HUD instance as GetIsActive changes, acting only on transitions that
 * isActive tracks. Showing places a copy of hudAsset at this object's origin, runs OnEnabled, then
 * raises OnShow. Hiding raises OnHide and runs OnDisabled before destroying the copy.
 */
using System;
using UnityEngine;

public partial class HUDBase : MonoBehaviour {
	public event Action OnShow;
	public event Action OnHide;

	public void UpdateActiveState()
	{
		if (GetIsActive()) {
			if (!isActive) {
				isActive = true;
				hudInstance = (GameObject)Instantiate (hudAsset);
				hudInstance.transform.parent = transform;
				hudInstance.transform.localPosition = Vector3.zero;
				OnEnabled ();
				if (OnShow != null) {
					OnShow();
				}
			}
		} else
		if (isActive) {
			if (OnHide != null) {
				OnHide();
			}
			OnDisabled ();
			isActive = false;
			Destroy (hudInstance);
			hudInstance = null;

		}
	}

	protected virtual void OnEnabled () {
	}
	
	protected virtual void OnDisabled () {
	}



}
