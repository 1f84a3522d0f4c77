using System;
using UnityEngine;

public partial class AnimEventEmitParticle
{
	public ParticleSystem emitter;
	public GameObject emitterGameObject;
	public Transform spawnPosition;
}
