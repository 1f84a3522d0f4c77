/*
 * Each time the animation event fires, instantiates a prefab at the spawn transform and can
 * optionally parent it there.
 */
using System;
using UnityEngine;

public partial class AnimEventSpawnObject : AnimEvent
{
	protected override void PerformEventAction()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.spawnPrefab, this.spawnPosition.transform.position, this.spawnPosition.transform.rotation);
		if (this.doParent)
		{
			gameObject.transform.parent = this.spawnPosition;
		}
	}
}
