/*
 * Toggles its object off and on every TimeDelayToReactivate seconds after StartDelay, rerunning
 * OnEnable handlers so effects replay.
 */
using UnityEngine;

public partial class FPSDemoReactivator : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Reactivate is found by its string name, so renaming that method silently stops the
		// repeat.
		InvokeRepeating("Reactivate",StartDelay,TimeDelayToReactivate);
	}
	
	private void Reactivate () {
		this.gameObject.SetActive(false);	
		this.gameObject.SetActive(true);	
	}
}
