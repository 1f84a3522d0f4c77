using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bullet tracer that flies from the muzzle to the hit point, then goes back to its pool.
/// </summary>
public class TracerAnimation : MonoBehaviour
{
	public float speed = 300f;

	static readonly Dictionary<TracerAnimation, List<TracerAnimation>> pools = new Dictionary<TracerAnimation, List<TracerAnimation>>();

	Vector3 target;
	bool flying;

	// Reuses an idle tracer made from the same prefab, or makes a new one.
	public static TracerAnimation GetTracerFromPool(TracerAnimation prefab, Vector3 position, Quaternion rotation)
	{
		List<TracerAnimation> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<TracerAnimation>();
			pools[prefab] = pool;
		}
		pool.RemoveAll(t => t == null);
		TracerAnimation tracer = pool.Find(t => !t.flying);
		if (tracer == null)
		{
			tracer = (TracerAnimation)Instantiate(prefab, position, rotation);
			pool.Add(tracer);
		}
		tracer.transform.position = position;
		tracer.transform.rotation = rotation;
		return tracer;
	}

	public void Initialize(Vector3 fromPos, Vector3 toPos)
	{
		transform.position = fromPos;
		target = toPos;
		if (toPos != fromPos)
		{
			transform.rotation = Quaternion.LookRotation(toPos - fromPos);
		}
		flying = true;
		gameObject.SetActive(true);
	}

	private void Update()
	{
		if (!flying)
		{
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target)
		{
			flying = false;
			gameObject.SetActive(false);
		}
	}
}
