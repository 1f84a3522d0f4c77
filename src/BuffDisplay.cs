/*
 * Keeps one pooled HUD entry per active player buff. AddBuff takes an entry and fills it from the
 * buff and its resource data, and the removal methods return entries to the pool by buff Id.
 */
using IxroNix;
using UnityEngine;

public partial class BuffDisplay : MonoBehaviour
{            
    void Awake()
    {            
        entriesCollection = new GameObjectCollection<BuffDisplayEntry>(defaultObject, 2, GameObjectCollectionObjectState.ACTIVE);
        entriesCollection.SortMode = GameObjectCollectionSortMode.FIFO;
    }

    public void AddBuff(PlayerBuff playerBuff, BuffResourceData buffData)
    {
        BuffDisplayEntry newEntry = entriesCollection.GetObject();
        newEntry.SetBuff(playerBuff.Id, buffData.NotificationIcon, buffData.color, buffData.colorGradient, playerBuff.StartedAt, playerBuff.ExpireTime);
    }

    public void RemoveBuff(PlayerBuff playerBuff)
    {
        // Linear search by Id; only the first matching entry is returned.
        for (int i = 0; i < entriesCollection.InUseCount; i++)
        {
            if (entriesCollection.GetInUseObject(i).Id == playerBuff.Id)
            {
                entriesCollection.ReturnInUseObject(i);
                break;
            }
        }
    }

    public void RemoveAllBuffs()
    {
        // Walks from the last index down, so returning an entry cannot shift one that is still to
        // be visited.
        for (int i = entriesCollection.InUseCount - 1; i >= 0; i--)
        {
            entriesCollection.ReturnInUseObject(i);
        }
    }           
}
