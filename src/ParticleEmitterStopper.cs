/*
 * After SecondsTillStop seconds from Start, turns off emission on each ParticleEmitter on this
 * object.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Graphics/Particle Emitter Stopper")]
public partial class ParticleEmitterStopper : MonoBehaviour
{
	public void Start()
	{
		Invoke ("StopEmitter", SecondsTillStop);
	}

	public void StopEmitter()
	{
		ParticleEmitter[] emitter = GetComponents<ParticleEmitter>();
		foreach (ParticleEmitter e in emitter) {
			e.emit = false;
		}
	}
}
