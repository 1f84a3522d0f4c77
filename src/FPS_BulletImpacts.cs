/*
 * Spawns per-material bullet impact feedback at a hit point. DoBulletImpact picks a branch by
 * matID. Each branch spawns an impact particle facing along the surface normal and, for most
 * materials, a decal parented to the hit object. It then plays one random clip from that
 * material's array through PlayOneTime, which builds a temporary AudioSource object and removes it
 * when the clip ends.
 */
using UnityEngine;

public partial class FPS_BulletImpacts : MonoBehaviour
{

	/// <summary>
	/// A matID with no branch below produces nothing at all.
	/// </summary>
	public void DoBulletImpact(GameObject hitObject, Vector3 vecPos, Vector3 vecNormal, Globals.matID matID)
	{
		// LookRotation points the spawned objects' forward (+Z) axis along the normal, away from
		// the surface.
		Quaternion normalRotation = Quaternion.LookRotation(vecNormal);
     
		if(matID == Globals.matID.CONCRETE)
		{
			Instantiate(m_psConcreteBulletImpact, vecPos, normalRotation);
			// The decal sits 0.02 units out along the normal so it lies just in front of the
			// surface rather than inside it.
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psConcreteDecal, vecPos + (vecNormal * .02f), normalRotation);
			// Parenting makes the decal move with the hit object and be destroyed along with it.
			ps.transform.parent = hitObject.transform;

			// For a non-empty array, the integer Random.Range yields 0 to Length - 1; e.g. Length
			// 3 gives 0, 1 or 2.
			int index = Mathf.Clamp(Random.Range(0, m_acConcreteBulletImpact.Length), 0, m_acConcreteBulletImpact.Length-1);
			// Volume is fixed at 0.2; pitch varies between 0.75 and 1.0 so repeated hits sound
			// different.
			PlayOneTime(m_acConcreteBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.DIRT)
		{
			Instantiate(m_psDirtBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psDirtDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acDirtBulletImpact.Length), 0, m_acDirtBulletImpact.Length-1);
			PlayOneTime(m_acDirtBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.FLESH)
		{
			Instantiate(m_psFleshBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psFleshDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acFleshBulletImpact.Length), 0, m_acFleshBulletImpact.Length-1);
			PlayOneTime(m_acFleshBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.FOLIAGE)
		{
			// Foliage gets a particle and sound but no decal.
			Instantiate(m_psFoliageBulletImpact, vecPos, normalRotation);

			int index = Mathf.Clamp(Random.Range(0, m_acFoliageBulletImpact.Length), 0, m_acFoliageBulletImpact.Length-1);
			PlayOneTime(m_acFoliageBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.GLASS)
		{
			Instantiate(m_psGlassBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psGlassDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acGlassBulletImpact.Length), 0, m_acGlassBulletImpact.Length-1);
			PlayOneTime(m_acGlassBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.METAL)
		{
			Instantiate(m_psMetalBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psMetalDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acMetalBulletImpact.Length), 0, m_acMetalBulletImpact.Length-1);
			PlayOneTime(m_acMetalBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.PAPER)
		{
			Instantiate(m_psPaperBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psPaperDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acPaperBulletImpact.Length), 0, m_acPaperBulletImpact.Length-1);
			PlayOneTime(m_acPaperBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.PLASTER)
		{
			Instantiate(m_psPlasterBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psPlasterDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acPlasterBulletImpact.Length), 0, m_acPlasterBulletImpact.Length-1);
			PlayOneTime(m_acPlasterBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.PLASTIC)
		{
			Instantiate(m_psPlasticBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psPlasticDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acPlasticBulletImpact.Length), 0, m_acPlasticBulletImpact.Length-1);
			PlayOneTime(m_acPlasticBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.WATER)
		{
			// Water spawns no decal, only the particle and the sound.
			Instantiate(m_psWaterBulletImpact, vecPos, normalRotation);

			int index = Mathf.Clamp(Random.Range(0, m_acWaterBulletImpact.Length), 0, m_acWaterBulletImpact.Length-1);
			PlayOneTime(m_acWaterBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.WOOD)
		{
			Instantiate(m_psWoodBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psWoodDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acWoodBulletImpact.Length), 0, m_acWoodBulletImpact.Length-1);
			PlayOneTime(m_acWoodBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.STONE)
		{
			Instantiate(m_psStoneBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psStoneDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acStoneBulletImpact.Length), 0, m_acStoneBulletImpact.Length-1);
			PlayOneTime(m_acStoneBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.SAND)
		{
			Instantiate(m_psSandBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psSandDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acSandBulletImpact.Length), 0, m_acSandBulletImpact.Length-1);
			PlayOneTime(m_acSandBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.BRICK)
		{
			Instantiate(m_psBrickBulletImpact, vecPos, normalRotation);
			ParticleSystem ps = (ParticleSystem)Instantiate(m_psBrickDecal, vecPos + (vecNormal * .02f), normalRotation);
			ps.transform.parent = hitObject.transform;

			int index = Mathf.Clamp(Random.Range(0, m_acBrickBulletImpact.Length), 0, m_acBrickBulletImpact.Length-1);
			PlayOneTime(m_acBrickBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
		else if(matID == Globals.matID.MUD)
		{
			// Mud, like water and foliage, spawns no decal.
			Instantiate(m_psMudBulletImpact, vecPos, normalRotation);

			int index = Mathf.Clamp(Random.Range(0, m_acMudBulletImpact.Length), 0, m_acMudBulletImpact.Length-1);
			PlayOneTime(m_acMudBulletImpact[index], vecPos, .2f, Random.Range(.75f, 1.0f), flMinHitImpactSoundDist, flMaxHitImpactSoundDist);
		}
    }

    /// <summary>
    /// Distance arguments left at -1 mean "keep the AudioSource's default" for that distance.
    /// </summary>
    private void PlayOneTime(AudioClip clip, Vector3 position, float volume, float pitch, float flMinDistance = -1.0f, float flMaxDistance = -1.0f)
    {
        // A missing clip plays nothing and creates no object.
        if (clip == null)
            return;

        GameObject audioGo = new GameObject("One shot audio");
        // The sound object is a child of this object, then placed at the world hit position.
        audioGo.transform.parent = transform;
        audioGo.transform.position = position;
        UnityEngine.AudioSource source = audioGo.AddComponent<UnityEngine.AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;

        // Each limit is only overridden when a caller passed a real value instead of -1.
        if (flMaxDistance != -1.0f)
            source.maxDistance = flMaxDistance;

        if (flMinDistance != -1.0f)
            source.minDistance = flMinDistance;

        source.Play();
        // The temporary object is destroyed after the clip's length in seconds.
        Destroy(audioGo, clip.length);
    }
}
