/*
 * Shows or hides a particle effect's whole hierarchy and can reparent the effect onto a named bone
 * of the player's character mesh so it follows that bone.
 */
using UnityEngine;
using System.Linq;

[AddComponentMenu("Valvafen/Server Objects/Players/Effects/ParticleBuffEffect")]
public partial class ParticleBuffEffect : PlayerBuffEffectBase
{
    public override void Init(PlayerBuffEffectManager manager)
    {
        base.Init(manager);

        // When both player references are set, the remote player's bone wins because it is looked
        // up second. SingleOrDefault throws if two bones share the name, and if no bone matches
        // the effect keeps its current parent.
        if (AttachToBone != null && AttachToBone.Length > 0)
        {
            Transform bone = null;
            if (manager.localPlayer != null)
            {
                bone = manager.localPlayer.CharacterMesh.bones.SingleOrDefault(o => o.name == AttachToBone);
            }

            if (manager.remotePlayer != null)
            {
                bone = manager.remotePlayer.CharacterMesh.bones.SingleOrDefault(o => o.name == AttachToBone);
            }

            if (bone != null)
            {
                transform.parent = bone;
            }
        }
    }

	public override void EnableEffect ()
	{
        gameObject.SetActiveRecursively(true);
	}

	public override void DisableEffect ()
	{
        gameObject.SetActiveRecursively(false);
	}
}
