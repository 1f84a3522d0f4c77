/*
 * On each left-click press, casts a ray forward from this object up to BulletDistance. It looks up
 * the hit object's MaterialType in ImpactElemets and spawns the matching effect at the hit point.
 * The spawned effect is removed after 4 seconds, and ImpactEffect is toggled to replay.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class FPSFireManager : MonoBehaviour
{
    [Serializable]
    public partial class ImpactInfo
    {

    }


    private void Update()
    {
        
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = new Ray(transform.position, transform.forward);
            if (Physics.Raycast(ray, out hit, BulletDistance))
            {
                GameObject usedEffect = GetImpactEffect(hit.transform.gameObject);
                if (usedEffect == null)
                {
                    // Hits with no matching effect spawn nothing and leave ImpactEffect untouched.
                    return;
                }
                GameObject impactShot = (GameObject)GameObject.Instantiate(usedEffect, hit.point, new Quaternion());
                ImpactEffect.SetActive(false);
                ImpactEffect.SetActive(true);
                // This replaces the rotation given at creation: the effect's forward axis points
                // out of the surface along the hit normal.
                impactShot.transform.LookAt(hit.point + hit.normal);
                Destroy(impactShot, 4);
                   
            }
               
        }
    }

    /// <summary>
    /// Returns null when the object has no MaterialType or no entry matches it; with duplicate
    /// entries the first in list order wins.
    /// </summary>
    private GameObject GetImpactEffect(GameObject impactedGameObject)
    {
        MaterialType currentMaterialType = impactedGameObject.GetComponent<MaterialType>();
        if (currentMaterialType == null)
        {
            return null;
        }
        foreach (ImpactInfo impactInfoTMP in ImpactElemets)
        {
            if (impactInfoTMP.MaterialType == currentMaterialType.TypeOfMaterial)
            {
                return impactInfoTMP.ImpactEffect;
            }
        }

        return null;
    }
}
