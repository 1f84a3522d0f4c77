using UnityEngine;

[ExecuteInEditMode]
public partial class FPSParticleSystemScaler : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Because of ExecuteInEditMode this also runs in the editor, recording the starting scale.
		oldScale = particlesScale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
