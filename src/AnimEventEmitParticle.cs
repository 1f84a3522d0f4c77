/*
 * Emits one particle from a ParticleSystem each time the animation event fires.
 */
using System;
using UnityEngine;

public partial class AnimEventEmitParticle : AnimEvent
{
	private void Awake()
	{
		// An unparented emitter object is copied at the spawn point and attached to it. An emitter
		// that already has a parent is used in place.
		if (this.emitterGameObject.transform.parent == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.emitterGameObject, this.spawnPosition.position, this.spawnPosition.rotation);
			this.emitter = gameObject.GetComponent<ParticleSystem>();
			this.emitter.transform.parent = this.spawnPosition.transform;
		}
		else
		{
			this.emitter = this.emitterGameObject.GetComponent<ParticleSystem>();
		}
	}

	protected override void PerformEventAction()
	{
		this.emitter.Emit(1);
	}
}
