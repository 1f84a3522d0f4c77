/*
 * Serializable trigger actions that toggle objects, drive particle emission, change shader
 * properties or spawn prefabs. The object and particle triggers share one pattern: Apply sets a
 * state and, when ResetAfter is positive, arms resetAt. Update then calls Reset once that time has
 * passed, and Reset clears resetAt and restores the opposite or recorded state. The particle
 * trigger needs Init before use to collect its sources, while the shader trigger builds its
 * material list on first Apply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public partial class InternalWeaponGameObjectTrigger
{
    public string Notes;

    public bool Enable;

    /// <summary>
    /// Seconds after Apply before Reset runs; zero or less means no automatic reset.
    /// </summary>
    public float ResetAfter;
    /// <summary>
    /// Absolute Time.time at which Update resets; 0 means no reset is pending.
    /// </summary>
    private float resetAt;

    public void Apply()
    {
        foreach (var go in GameObjectsToAffect)
        {
            NGUITools.SetActive(go, Enable);
        }

        if (ResetAfter > 0f)
        {
            resetAt = Time.time + ResetAfter;
        }
    }

    public void Update()
    {
        // Reset zeroes resetAt, so it fires once per Apply, on the first Update after the
        // deadline.
        if (resetAt > 0f && resetAt < Time.time)
        {
            Reset();
        }
    }

    public void Reset()
    {
        resetAt = 0f;

        // Reset writes the inverse of Enable rather than each object's earlier state: with Enable
        // true, Apply shows the objects and Reset hides them.
        foreach (var go in GameObjectsToAffect)
        {
            NGUITools.SetActive(go, !Enable);
        }
    }

    public void Hide()
    {
        // Hides every object without touching resetAt.
        foreach (var go in GameObjectsToAffect)
        {
            NGUITools.SetActive(go, false);
        }
    }
}

[Serializable]
public partial class InternalWeaponParticleTrigger
{
    public string Notes;

    public bool Emit;

    public float ResetAfter;
    private float resetAt;

    public int EmitCount;

    /// <summary>
    /// Each source is paired with the emission flag it had at Init; Reset and SetEquipped restore
    /// that flag, not Emit.
    /// </summary>
    List<KeyValuePair<ParticleEmitter, bool>> emitters = new List<KeyValuePair<ParticleEmitter, bool>>();
    List<KeyValuePair<ParticleSystem, bool>> systems = new List<KeyValuePair<ParticleSystem, bool>>();

    /// <summary>
    /// Starts true, so SetEquipped(true) in Init changes nothing and only false deactivates the
    /// sources.
    /// </summary>
    bool equipped = true;

    public void Init(WeaponParticleEmitterTrigger parent, bool equipped)
    {
        // The search covers each listed object and its children, once per entry.
        foreach (var go in EmittersToAffect)
        {
            // The true argument includes inactive children, so disabled effects are still
            // collected.
            var pemitters = go.GetComponentsInChildren<ParticleEmitter>(true);
            var psystems = go.GetComponentsInChildren<ParticleSystem>(true);

            foreach (var emitter in pemitters)
            {
                emitters.Add(new KeyValuePair<ParticleEmitter, bool>(emitter, emitter.emit));
            }

            foreach (var psys in psystems)
            {
                systems.Add(new KeyValuePair<ParticleSystem, bool>(psys, psys.enableEmission));
            }

            // The lists accumulate across entries, so this error fires only while no entry so far
            // has yielded a source.
            if (systems.Count == 0 && emitters.Count == 0)
            {
                Debug.LogError("InternalWeaponParticleTrigger '" + parent.name + "' could not find a particle emitter or system!");
            }
        }

        //Don't need array anymore
        EmittersToAffect = new GameObject[0];

        SetEquipped(equipped);
    }

    public void Apply()
    {
        // A positive EmitCount fires a one-off burst and never arms a reset; otherwise emission is
        // switched to Emit and may be reset later.
        if (EmitCount > 0)
        {
            foreach (var emitter in emitters)
            {
                if (emitter.Key != null)
                    emitter.Key.Emit(EmitCount);
            }

            foreach (var system in systems)
            {
                if (system.Key != null)
                    system.Key.Emit(EmitCount);
            }
        }
        else
        {
            foreach (var emitter in emitters)
            {
                if (emitter.Key != null)
                    emitter.Key.emit = Emit;
            }

            foreach (var system in systems)
            {
                if (system.Key != null)
                    system.Key.enableEmission = Emit;
            }

            if (ResetAfter > 0f)
            {
                resetAt = Time.time + ResetAfter;
            }
        }
    }

    public void Update()
    {
        if (resetAt > 0f && resetAt < Time.time)
        {
            Reset();
        }
    }

    public void Reset()
    {
        resetAt = 0f;

        foreach (var emitter in emitters)
        {
            if(emitter.Key == null)
                continue;
            // A source emits after a reset only if the weapon is equipped and it emitted at Init;
            // for example, equipped with a recorded false stays off.
            var equipAndEmissionFlag = equipped && emitter.Value;
            emitter.Key.emit = equipAndEmissionFlag;
        }

        foreach (var system in systems)
        {
            if (system.Key == null)
                continue;
            var equipAndEmissionFlag = equipped && system.Value;
            system.Key.enableEmission = equipAndEmissionFlag;
        }
    }

    public void SetEquipped(bool equip)
    {
        // Calling again with the current value returns here without clearing live particles.
        if (equipped == equip) return;
        equipped = equip;

        foreach (var emitter in emitters)
        {
            if (emitter.Key == null)
                continue;
            var equipAndEmissionFlag = equipped && emitter.Value;
            emitter.Key.ClearParticles();
            emitter.Key.emit = equipAndEmissionFlag;
            emitter.Key.gameObject.SetActive(equipped);
        }

        foreach (var system in systems)
        {
            if (system.Key == null)
                continue;
            var equipAndEmissionFlag = equipped && system.Value;
            system.Key.enableEmission = equipAndEmissionFlag;
            system.Key.Clear();
            system.Key.gameObject.SetActive(equipped);
        }
    }
}

[Serializable]
public class InternalWeaponShaderEventTrigger
{
    public string Notes;

    public Renderer RendererToAffect;

	public Material[] MaterialsToAffect;
    public string ShaderPropertyName;

	/// <summary>
	/// When true, Value is written directly; otherwise Value is a step added to the current value
	/// and clamped at Limit.
	/// </summary>
	public bool IsAbsoluteValue;
    public float Value;
	public float Limit;

	/// <summary>
	/// Set in Init from a property name such as _Color.r, where the character after the dot picks
	/// the channel.
	/// </summary>
	private bool			hasSubColorProperty;
	private char			subColorProperty;
	private List<string>	materialNames;
	private List<Material>	materials;

    public void Apply(WeaponShaderTrigger parent)
    {
        // materials stays null until Init runs, so the lookup happens on first Apply.
        if(materials == null) { Init( parent ); }
		
		foreach( var mat in materials )
		{
			setShaderProperty( mat );
		}
    }

    public void Init(WeaponShaderTrigger parent)
    {
        //Init the material list, using the names saved from the original materiallist
		if( materialNames == null )
		{
			// The names are built once; later Init calls only redo the renderer lookup, since
			// MaterialsToAffect is cleared.
			materialNames = new List<string>();
			
			foreach (Material material in MaterialsToAffect)
			{
				materialNames.Add( material.name );
			}
			
			//We won't need our old list anymore
			MaterialsToAffect = null;

			//Parse out color property if it is a valid property name
			if(ShaderPropertyName.Contains("."))
			{
				hasSubColorProperty = true;
				int splitIndex = ShaderPropertyName.IndexOf('.');
				// Only the first character after the first dot is read and lowercased, so
				// _Color.Red selects r and the name becomes _Color.
				subColorProperty = char.ToLower(ShaderPropertyName[splitIndex+1]);
				
				ShaderPropertyName = ShaderPropertyName.Substring(0, splitIndex);
			}
		}
		
		
		materials = new List<Material>();
		foreach (var materialName in materialNames)
		{
			//Look through the shared materials, possible names only available there!
			int priorCount = materials.Count;
			// Matching against sharedMaterials edits the shared assets, so other renderers using
			// them change too; every material with the same name is added.
			foreach (Material material in RendererToAffect.sharedMaterials)
			{
				if (material.name == materialName)
				{
					materials.Add(material);
				}
			}

			//If we didn't add anything, then there is no match. Issue warning.
			if(priorCount == materials.Count)
			{
				Debug.LogWarning("Warning: Shader trigger '" + parent.name + "' could not find a match for material '" + materialName + "'!");
			}
		}
		
		if(materials.Count == 0)
		{
			Debug.LogWarning("Warning: Shader trigger '" + parent.name + "' could not find any matching materials!");
		}
    }
	
	private void setShaderProperty(Material mat)
	{
		// An absolute colour trigger keeps t at Value here, so the channel is set to Value.
		float t = Value;
			
		if( hasSubColorProperty )
		{
			var color = mat.GetColor( ShaderPropertyName );
				
			if( !IsAbsoluteValue )
			{
				switch( subColorProperty )
				{
					case 'r':	t = color.r;	break;
					case 'g':	t = color.g;	break;
					case 'b':	t = color.b;	break;
					case 'a':	t = color.a;	break;
				}
					
				// Relative steps move toward Limit and stop there: current 0.3, Value 0.2 and
				// Limit 1 give 0.5; Value -0.5 and Limit 0 give max(0, -0.2) = 0.
				if( Value > 0.0f )
				{
					t = Mathf.Min( Limit, t + Value );
				}
				else
				{
					t = Mathf.Max( Limit, t + Value );
				}
			}
				
			// A channel letter outside r, g, b and a matches no case, so the color is written back
			// unchanged.
			switch( subColorProperty )
			{
				case 'r':	color.r = t;	break;
				case 'g':	color.g = t;	break;
				case 'b':	color.b = t;	break;
				case 'a':	color.a = t;	break;
			}
				
			mat.SetColor( ShaderPropertyName, color );
		}
		else
		{
			if( IsAbsoluteValue )
			{
				t = Value;
			}
			else
			{
				t = mat.GetFloat( ShaderPropertyName );

				if( Value > 0.0f )
				{
					t = Mathf.Min( Limit, t + Value );
				}
				else
				{
					t = Mathf.Max( Limit, t + Value );
				}
			}
				
			mat.SetFloat( ShaderPropertyName, t );
		}
	}
}

[Serializable]
public class InternalWeaponShaderUpdateTrigger : InternalWeaponShaderEventTrigger
{
    public InternalWeaponShaderUpdateTriggerTypes UpdateType;
}

[Serializable]
public partial class InternalWeaponPrefabTrigger
{
    public string Notes;

    public bool AttachToTrigger;

    public float DestroyAfter;

    public Vector3 Offset = Vector3.zero;

    public void Init(WeaponSpawnPrefabTrigger parent)
    {
        // trigger is set only on the first Init, so later calls with another parent are ignored.
        if (trigger == null)
        {
            trigger = parent;

            if (Prefab == null)
            {
                Debug.LogError("InternalWeaponPrefabTrigger '" + parent.name + "' is missing it's prefab to spawn!");
            }
        }
    }

    public void Apply()
    {
        // Each Apply spawns a new instance; without a positive DestroyAfter, nothing here removes
        // it.
        GameObject go = GameObject.Instantiate(Prefab) as GameObject;

        if (AttachToTrigger)
        {
            go.transform.parent = trigger.transform;
        }

        // Position is set in world space after any parenting, so Offset is a world offset in both
        // cases.
        go.transform.position = trigger.transform.position + Offset;

        if (DestroyAfter > 0f)
        {
            DestroyTimer timer = go.AddComponent<DestroyTimer>();
            timer.duration = DestroyAfter;
        }
    }
}
