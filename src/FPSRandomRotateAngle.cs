/*
 * Each enable adds a random rotation on the chosen axes, on top of the current one.
 */
using UnityEngine;

public partial class FPSRandomRotateAngle : MonoBehaviour {
	private Transform t; 
	private void Awake(){
		t = this.transform;
	}
	
	private void OnEnable () {
		Vector3 v = Vector3.zero;	
		if (this.RotateX) {
			// The integer overload excludes its maximum, giving whole degrees 0 to 359.
			v.x = Random.Range(0,360);
		}
		if (this.RotateY) {
			v.y = Random.Range(0,360);
		}
		if (this.RotateZ) {
			v.z = Random.Range(0,360);
		}
		t.Rotate(v);
	}
}
