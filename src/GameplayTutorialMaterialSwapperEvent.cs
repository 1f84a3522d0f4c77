/*
 * Assigns MaterialsToSwap to a renderer when the tutorial event fires, using this object's own
 * Renderer if none is set.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Tutorial/Events/Material Swapper")]
public partial class GameplayTutorialMaterialSwapperEvent : GameplayTutorialEvent
{
        private void Awake()
        {
            if (RendererToAffect == null)
            {
                if (GetComponent<Renderer>() == null)
                {
                    Debug.LogError("The TutorialMAterialSwapperEvent " + name + " needs a RendererToAffect specififed!");
                }
                else
                {
                    RendererToAffect = GetComponent<Renderer>();
                }
            }

            if (RendererToAffect != null && SwapToStartingMaterials)
            {
                // Capturing the starting materials at Awake makes a later trigger restore them,
                // overwriting any configured swap set.
                MaterialsToSwap = RendererToAffect.sharedMaterials;
            }
        }

        protected override void OnTrigger()
        {
            RendererToAffect.sharedMaterials = MaterialsToSwap;
        }
}
