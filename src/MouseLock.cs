using UnityEngine;

public class MouseLock : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This is set every frame, so the cursor is hidden again even if other code shows it.
		Cursor.visible = false;
	}
}
