using UnityEngine;

[AddComponentMenu( "Valvafen/Utility/Flow Control" )]
public partial class FlowControl : MonoBehaviour
{
	public void Awake()
	{
		foreach( var renderer in GetComponents<Renderer>() )
		{
			foreach( var material in renderer.sharedMaterials )
				//if the material has these properties, we add it to the materials list
				//so we can set them
				if (material.HasProperty("_FlowPhase1") && material.HasProperty("_FlowPhase2"))
				{
					flowMaterials.Add( material );
				}
		}
	}
	
	public void Update()
	{
		// Phase advances in seconds scaled by FlowSpeed and wraps to stay within [0,
		// CycleSeconds]. A frame step larger than one full cycle clamps to CycleSeconds instead of
		// wrapping again.
		phaseOffset += Time.deltaTime * FlowSpeed;
		
		//make sure we stay in the range
		if (phaseOffset >= CycleSeconds)
		{
			phaseOffset -= CycleSeconds;
			
			if (phaseOffset >= CycleSeconds)
			{
				phaseOffset = CycleSeconds;
			}

		}

		float phaseOffsetHalf = CycleSeconds / 2.0f;
		// The second phase runs half a cycle behind the first. With CycleSeconds 4 and phase 3, it
		// is 5 - 4 = 1.
		float otherOffset = phaseOffset + phaseOffsetHalf;
		if (otherOffset > CycleSeconds)
		{
			otherOffset -= CycleSeconds;
		}

		foreach( var material in flowMaterials )
		{
			material.SetFloat("_FlowPhase1", phaseOffset);
			material.SetFloat("_FlowPhase2", otherOffset);
			material.SetFloat("_FlowHalfCycle", phaseOffsetHalf);
		}
	}
}
