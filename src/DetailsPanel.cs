/*
 * The static constructor sets the prefab path for the details panel view.
 */
using Twitch;
using UnityEngine;

using MonoBehaviour = UnityEngine.MonoBehaviour;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using CapsuleCollider = UnityEngine.CapsuleCollider;


using View = strange.extensions.mediation.impl.View;

public partial class DetailsPanel : View
{
    static DetailsPanel(){
        PrefabPath = "Prefabs/UI/DetailsPanel/DetailsPanel";
    }
}
