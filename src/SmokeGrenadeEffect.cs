/*
 * Plays a smoke grenade cloud. Start runs ShowSmoke, which waits SmokeDelay, plays the explosion
 * sound, sets up the size and fade curves, and starts EmitParticles and MoveSmoke side by side.
 * After the emission window, isPlayingEffect lets MoveSmoke re-emit the particles it fades out at
 * the cloud's edge. After Lifetime seconds of play both routines are stopped, ShrinkAll fades the
 * rest and the object is destroyed.
 */
using System.Collections;
using UnityEngine;
using IxroNix;

public partial class SmokeGrenadeEffect : MonoBehaviour {
	void Start() {
		smokeRoutine = StartCoroutine(ShowSmoke());
	}

	private void KillSmoke() {
		mainParticleSystem.Stop(true);
		smokeRoutine = null;
	}

	private ParticleSystem.EmissionModule SetupEmission() {
		var emission = mainParticleSystem.emission;
		// Sets a rate that would emit Maxparticles over EmitTime seconds; e.g. 200 particles over
		// 4 seconds gives 50 per second.
		emission.rateOverTime = new ParticleSystem.MinMaxCurve(Maxparticles / EmitTime);
		var shape = mainParticleSystem.shape;
		shape.enabled = true;
		shape.radius = .1f;
		shape.shapeType = ParticleSystemShapeType.Hemisphere;
		shape.radiusMode = ParticleSystemShapeMultiModeValue.Random;

		return emission;
	}

	private ParticleSystem.ColorOverLifetimeModule SetupColorOverLifetime() {
		var col = mainParticleSystem.colorOverLifetime;
		col.enabled = true;
		var colorGradient = col.color;
		var grad = colorGradient.gradient;
		var alphaKeys = new GradientAlphaKey[4];
		alphaKeys[0].time = 0f;
		alphaKeys[0].alpha = 0f;
		// Alpha fades in over GrowthTime, holds, and fades out over the last ShrinkTime seconds;
		// e.g. Lifetime 10, GrowthTime 2 and ShrinkTime 3 put the keys at 0, 0.2, 0.7 and 1.
		alphaKeys[1].time = GrowthTime / Lifetime;
		alphaKeys[1].alpha = 1.0f;
		alphaKeys[2].time = (Lifetime - ShrinkTime) / Lifetime;
		alphaKeys[2].alpha = 1.0f;
		alphaKeys[3].time = 1.0f;
		alphaKeys[3].alpha = 0f;
		grad.alphaKeys = alphaKeys;
		colorGradient.gradient = grad;
		col.color = colorGradient;

		return col;
	}

	private ParticleSystem.SizeOverLifetimeModule SetupSize() {
		var size = mainParticleSystem.sizeOverLifetime;
		size.size = new ParticleSystem.MinMaxCurve {
			curve = BuildSizeCurveForSmoke(),
			mode = ParticleSystemCurveMode.Curve
		};
		size.enabled = true;
		size.sizeMultiplier = 1f;
		return size;
	}

	void OnDestroy() {
	}

	private IEnumerator ShowSmoke() {
		yield return new WaitForSeconds(SmokeDelay);
		SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(smokeExplosioneffect, WorldAudioManager.AudioSourceType.Grenade, transform);

		SetupSize();
		SetupColorOverLifetime();
		var main = mainParticleSystem.main;
		main.startSize = smokeSize;
		main.maxParticles = Maxparticles;

		mainParticleSystem.Clear();
		mainParticleSystem.Play();
		var emission = StartCoroutine(EmitParticles(EmitTime, Maxparticles));
		var move = StartCoroutine(MoveSmoke());

		yield return new WaitForSeconds(EmitTime);

		isPlayingEffect = true;
		// With the waits before and after, play lasts EmitTime + (GrowthTime - EmitTime) +
		// (Lifetime - GrowthTime) = Lifetime seconds before fading starts.
		yield return new WaitForSeconds(GrowthTime - EmitTime);

		yield return new WaitForSeconds(Lifetime - GrowthTime);
		StopCoroutine(emission);
		StopCoroutine(move);
		isPlayingEffect = false;
		yield return ShrinkAll();
		Destroy(gameObject);
	}

	// Used to influence the velocity of the particles.
	private IEnumerator ControlVelocity() {
		var particles = new ParticleSystem.Particle[Maxparticles];
		while (true) {
			int particleCount = mainParticleSystem.GetParticles(particles);

			for (int i = 0; i < particles.Length; i++) {
				// Age is clamped to GrowthTime, so speed eases from 10 down to 1 over that span
				// and then stays at 1.
				float age = Mathf.Min(Lifetime - particles[i].remainingLifetime, GrowthTime);
				particles[i].velocity = particles[i].velocity.normalized * EasingUtility.Interpolate(10f, 1f, age / (GrowthTime), GrowthEasing);
			}

			mainParticleSystem.SetParticles(particles, particleCount);
			yield return 1;
		}
	}

	private IEnumerator EmitParticles(float time, int count) {
		SetupEmission();
		float totalTime = time;
		var particlesLeftToEmit = count;
		var emitCount = 0;
		ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
		while (particlesLeftToEmit > 0) {
			time -= Time.deltaTime;

			// Releases particles so the share still unemitted never exceeds the share of time
			// left; e.g. with 100 particles over 5 seconds, after 1 second time/totalTime is 0.8,
			// so 20 are released.
			while (time / totalTime < (float)particlesLeftToEmit / count) {
				emitCount++;
				particlesLeftToEmit--;
			}

			while (emitCount > 0) {
				emitParams.rotation = Random.Range(0f, 360f);
				emitParams.angularVelocity = Random.Range(-10f, 10f);
				mainParticleSystem.Emit(emitParams, 1);
				emitCount--;
			}

			yield return 1;
		}
	}

	private IEnumerator ShrinkAll() {
		var particles = new ParticleSystem.Particle[Maxparticles];
		int particleCount = 100;
		while (particleCount > 0) {
			particleCount = mainParticleSystem.GetParticles(particles);
			for (int i = 0; i < particles.Length; i++) {
				Color color = particles[i].color;
				// Alpha drops by deltaTime/ShrinkTime per frame, so a fully opaque particle fades
				// in ShrinkTime seconds; a zero remaining lifetime makes the system remove it.
				color.a = color.a - Time.deltaTime / ShrinkTime;
				if (color.a <= 0) {
					particles[i].remainingLifetime = 0;
				}
				particles[i].color = color;
			}
			mainParticleSystem.SetParticles(particles, particleCount);
			yield return 1;
		}
	}

	private IEnumerator MoveSmoke() {
		var particles = new ParticleSystem.Particle[Maxparticles];
		var pos = transform.position;
		var emitCount = 0;
		while (true) {
			pos = transform.position;
			int particleCount = mainParticleSystem.GetParticles(particles);
			for (int i = 0; i < particleCount; i++) {
				// Particles farther than radius from the emitter, or higher than height above it,
				// fade out, and each one that reaches zero alpha is counted for re-emission.
				if ((particles[i].position - pos).sqrMagnitude >= (radius * radius) || particles[i].position.y > (pos.y + height)) {
					Color color = particles[i].color;
					color.a = color.a - Time.deltaTime / ShrinkTime;
					if (color.a <= 0) {
						particles[i].remainingLifetime = 0;
						emitCount++;
					}
					particles[i].color = color;
				}
				float age = Mathf.Min(Lifetime - particles[i].remainingLifetime, GrowthTime);
				particles[i].velocity = particles[i].velocity.normalized * EasingUtility.Interpolate(5f, 1f, age / GrowthTime, GrowthEasing);
			}
			mainParticleSystem.SetParticles(particles, particleCount);
			if (isPlayingEffect) {
				// Replaces the removed particles at the emitter while the effect is playing,
				// keeping the cloud's density.
				mainParticleSystem.Emit(default(ParticleSystem.EmitParams), emitCount);
			}
			emitCount = 0;
			yield return 1;
		}
	}

	public AnimationCurve BuildColorOverTimeCurve() {
		// Allocates default keyframes, 30 per whole second of Lifetime, since the cast truncates
		// before multiplying; e.g. Lifetime 2.5 gives 60.
		var numberOfFrames = (int)Lifetime * 30;
		var newCurve = new AnimationCurve();
		newCurve.keys = new Keyframe[numberOfFrames];

		return newCurve;
	}

	public AnimationCurve BuildSizeCurveForSmoke() {
		// 30 keys per second of lifetime, rounded down to a whole key count.
		var numberOfFrames = (int)(Lifetime * 30);
		var newCurve = new AnimationCurve();
		var keys = new Keyframe[numberOfFrames];
		var numberOfGrowthFrames = (int)(GrowthTime * 30);
		var growthCurve = AnimationCurveFromEasingMode(GrowthEasing, numberOfGrowthFrames);
		var shrinkCurve = AnimationCurveFromEasingMode(IxroNix.Easing.Mode.InOutBack, numberOfFrames - numberOfGrowthFrames);

		for (int i = 0; i < numberOfGrowthFrames; i++) {
			keys[i] = growthCurve[i];
		}

		for (int i = 0; i < shrinkCurve.length; i++) {
			keys[keys.Length - shrinkCurve.length + i] = shrinkCurve[i];
		}

		// Lifts the second part by 1 and respaces all keys evenly from 0 to 1; e.g. Lifetime 10
		// and GrowthTime 2 give 300 keys: the first 60 rise from 0 towards 1 along GrowthEasing,
		// the other 240 from 1 towards 2 along InOutBack.
		for (int i = 0; i < numberOfFrames; i++) {
			if (i > (numberOfGrowthFrames - 1)) {
				keys[i].value = keys[i].value + 1f;
			}
			keys[i].time = (float)i / numberOfFrames;
		}
		newCurve.keys = keys;

		return newCurve;
	}

	public static AnimationCurve AnimationCurveFromEasingMode(IxroNix.Easing.Mode mode, int frames) {
		var newCurve = new AnimationCurve();
		Keyframe[] keyframes = new Keyframe[frames];

		for (int i = 0; i < frames; i++) {
			// Times run from 0 to (frames-1)/frames, so the last key falls short of 1, and zero
			// frames gives an empty curve.
			float frameTime = ((float)i / frames);
			keyframes[i] = new Keyframe(frameTime, EasingUtility.Interpolate(0f, 1f, frameTime, mode));
		}

		newCurve.keys = keyframes;

		return newCurve;
	}
}
