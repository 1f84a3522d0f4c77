// Stand-in for NGUI 2.x SpringPanel: springs a draggable panel to a target local position (strength 0 = at once), keeping the clip in place.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = strength <= 0f ? target : Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.0001f) { after = target; enabled = false; }
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.MoveRelative(after - before);
		else transform.localPosition = after;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
