/*
 * Mirrors grenade ammo as a row of pooled entries, one per slot up to max, with the first current
 * entries marked available.
 */
using IxroNix;
using UnityEngine;

public partial class GrenadeAmmoDisplay : MonoBehaviour
{           
    void Awake()
    {
        entriesCollection = new GameObjectCollection<GrenadeAmmoDisplayEntry>(defaultObject, 2, GameObjectCollectionObjectState.ACTIVE);
        entriesCollection.SortMode = GameObjectCollectionSortMode.LIFO;
    }
    
    public void SetAmmo(int current, int max)
    {
        if (entriesCollection == null)
            return;

        if (lastAmmoMag == current && lastAmmoMax == max)
            return;

        // Grows the row by one entry per call, but trims a row longer than max down to max in a
        // single loop.
        if (entriesCollection.InUseCount < max)
        {
            GrenadeAmmoDisplayEntry newEntry = entriesCollection.GetObject();
        }
        else if (entriesCollection.InUseCount > max)
        {
            while (entriesCollection.InUseCount != max)
            {
                entriesCollection.ReturnInUseObject(0);
            }
        }

        // Example: max 3 and current 1 mark entry 0 available and entries 1 and 2 unavailable.
        for (int i = 0; i < entriesCollection.InUseCount; i++)
        {
            entriesCollection.GetInUseObject(i).SetAvailableState(i < current);
        }
    }

}
