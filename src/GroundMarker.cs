/*
 * Draws a line through the MarkerPoles positions with the attached LineRenderer, raised by YOffset
 * and refreshed every frame, in the editor as well because of ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class GroundMarker:MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		LineRenderer lr = GetComponent<LineRenderer> ();
		Vector3[] poles = new Vector3[MarkerPoles.Count];
		for (int i = 0; i < MarkerPoles.Count; i++)
		{
			poles[i] = MarkerPoles[i].transform.position;
		}

		if (lr != null)
		{
			lr.SetPositions (poles);
		}
	}

	// Update is called once per frame
	void Update()
	{
		LineRenderer lr = GetComponent<LineRenderer> ();
		Vector3[] poles = new Vector3[MarkerPoles.Count];
		for (int i = 0; i < MarkerPoles.Count; i++)
		{
			poles[i] = MarkerPoles[i].transform.position;
			poles[i].y += YOffset;
		}

		if (lr != null)
		{
			// Setting the count first gives the line exactly one point per pole, even after poles
			// are added or removed.
			lr.positionCount = poles.Length;
			lr.SetPositions (poles);
		}
	}
	
}
